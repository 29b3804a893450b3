/*
 * Loads the user's shoots from the shoot service and builds the list in one pass: an upcoming
 * section ordered earliest first, then a past section ordered newest first. Each load also
 * publishes the full shoot list to the messenger. It then caches the earliest shoot that is
 * neither past nor cancelled in the event database, keyed by the user id. Any ReloadDataMessage
 * runs the load again. Tapping a shoot row opens the upcoming shoot screen, while swiping it asks
 * the service to hide it: on success only the row is removed, and otherwise the whole list is
 * reloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using BriteRen.Common.Enum;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Shoots tab: the user's shoots under an upcoming and a past section. Swiping a shoot away
    /// hides it for this user.
    /// </summary>
    public class ShootsViewModel : BaseListViewModel<BaseItemViewModel, ViewModelParameterBase>
    {
        private readonly IShootService _shootService;
        private readonly IMvxMessenger _messenger;
        private readonly IEventDatabaseService _eventDatabaseService;
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// The token is held in a field because the MvvmCross messenger drops a subscription once
        /// its token is garbage collected.
        /// </summary>
        private readonly MvxSubscriptionToken _reloadSubscriptionToken;

        /// <summary>
        /// These image sizes are passed to every ShootEventItemViewModel built in AddSection, and
        /// so are the 22-pixel rounded options below.
        /// </summary>
        public CloudinaryOptions CloudinaryOptions { get; } = new CloudinaryOptions { Height = 110, Width = 110 };

        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions { Height = 22, Width = 22, Rounded = true };

        /// <summary>
        /// A new command is created each time the property is read, and every one of them runs
        /// DeleteShootAsync.
        /// </summary>
        public IMvxAsyncCommand<BaseItemViewModel> ItemDeletedCommand => new MvxAsyncCommand<BaseItemViewModel>(DeleteShootAsync);

        public ShootsViewModel(
            IShootService shootService,
            IMvxMessenger messenger,
            IEventDatabaseService eventDatabaseService,
            IAuthenticationService authenticationService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _shootService = shootService;
            _messenger = messenger;
            _eventDatabaseService = eventDatabaseService;
            _authenticationService = authenticationService;
            // A shoot screen publishes this when it closes, so the list shows its changes.
            _reloadSubscriptionToken = _messenger.Subscribe<ReloadDataMessage>(async message => await LoadShootEventsAsync());
        }

        /// <summary>
        /// Loading is cleared in the finally block, so the spinner stops even when the service
        /// throws.
        /// </summary>
        public async Task LoadShootEventsAsync()
        {
            try
            {
                Loading = true;
                var shoots = await _shootService.GetShootEventsAsync();
                // The home tray counts its completed and upcoming shoots from this list.
                _messenger.Publish(new ListOfShootsMessage(this, shoots));

                // The rows go into a fresh collection that is assigned to Items once, so the bound
                // list is replaced in one step rather than changing item by item.
                var items = new MvxObservableCollection<BaseItemViewModel>();
                // Every shoot that is not Past goes into the upcoming section, soonest first. For
                // example, upcoming shoots on the 12th and 10th appear as 10th, 12th, and past
                // shoots from the 1st and 5th appear as 5th, 1st.
                AddSection(items, StringResources.UpcomingShootTitle,
                    shoots.Where(shoot => shoot.TimeStatus != TimeStatus.Past).OrderBy(shoot => shoot.Date));
                AddSection(items, StringResources.GameCardTitle,
                    shoots.Where(shoot => shoot.TimeStatus == TimeStatus.Past).OrderByDescending(shoot => shoot.Date));
                Items = items;
                // Caching runs after Items is set. If it throws, the catch below still shows the
                // server error alert over the list that is already displayed.
                await CacheLatestShootAsync(shoots);
            }
            catch (Exception e)
            {
                // On failure Items keeps its previous contents.
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Shoots", "LoadShootEventsAsync Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                Loading = false;
            }
        }

        protected override Task OnItemClickAsync(BaseItemViewModel item)
        {
            // Only shoot rows navigate; section headers and other rows fall through to the base
            // handler.
            if (item is ShootEventItemViewModel shootItem)
            {
                AnalyticsService.TrackEvent("Shoots", new Dictionary<string, string> { { "Navigation", "Navigates to Upcoming Shoot screen" } });
                return NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(
                    new UpcomingShootViewModel.Parameters { SelectedItemViewModel = shootItem });
            }

            return base.OnItemClickAsync(item);
        }

        /// <summary>
        /// Keeps the shoot in progress, or else the next one, for offline use, under the user's id:
        /// the key OfflineCachingService reads. Cancelled shoots are left out, as the home tray does.
        /// </summary>
        private async Task CacheLatestShootAsync(IEnumerable<Shoot> shoots)
        {
            // Example: with upcoming shoots on the 10th (cancelled) and the 12th, the 12th is
            // cached.
            var latestShoot = shoots.Where(shoot => shoot.TimeStatus != TimeStatus.Past && shoot.Status != ShootStatus.Cancelled)
                .OrderBy(shoot => shoot.Date).FirstOrDefault();
            // Without signed-in user details there is no key to store under, so nothing is cached.
            var userId = _authenticationService.UserDetails?.UserId;
            if (latestShoot == null || userId == null)
            {
                return;
            }

            var eventData = new EventData { Id = userId, JsonData = JsonConvert.SerializeObject(latestShoot) };
            // This is an upsert. A result of zero from UpdateAsync is taken to mean no record
            // exists yet for this user id, so one is inserted.
            if (await _eventDatabaseService.UpdateAsync(eventData) == 0)
            {
                await _eventDatabaseService.InsertAsync(eventData);
            }
        }

        private void AddSection(MvxObservableCollection<BaseItemViewModel> items, string title, IEnumerable<Shoot> shoots)
        {
            // ToList builds the rows once, so the count check and AddRange use the same instances.
            var shootItems = shoots.Select(shoot => new ShootEventItemViewModel(shoot, CloudinaryOptions, SyndicateOptions,
                _shootService.GetUserStatusForEvent(shoot))).ToList();

            // An empty section gets no header. With no past shoots, only the upcoming header and
            // its rows are added.
            if (shootItems.Count > 0)
            {
                items.Add(new SectionItemViewModel { Caption = title });
                items.AddRange(shootItems);
            }
        }

        /// <summary>
        /// On failure the list is loaded again, so the swiped row comes back.
        /// </summary>
        private async Task DeleteShootAsync(BaseItemViewModel item)
        {
            // Section header rows carry no shoot, so swiping one does nothing.
            if (!(item is ShootEventItemViewModel shootItem))
            {
                return;
            }

            try
            {
                AnalyticsService.TrackEvent("Shoots", new Dictionary<string, string> { { "Data", "Hides a shoot from the list" } });
                // A true result removes only that row locally, with no reload.
                if (await _shootService.ChangeGunVisibility(shootItem.Shoot.Id))
                {
                    Items.Remove(shootItem);
                    return;
                }

                // A false result shows the alert and then falls through to the reload below.
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "Shoots", "DeleteShootAsync Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }

            // This is reached only after a false result or an exception, and it restores the
            // swiped row.
            await LoadShootEventsAsync();
        }
    }
}
