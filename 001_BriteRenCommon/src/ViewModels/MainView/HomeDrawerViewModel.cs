/*
 * Drives the home drawer: it loads the user's shoots and notifications, picks one shoot to
 * feature, and exposes status strings and counts for binding. The constructor starts LoadData.
 * LoadData subscribes once to ShootMessage and ListOfShootsMessage, and fetches shoots only if no
 * list has arrived yet. LoadShootEventsAsync sorts shoots newest first and picks in-progress, next
 * and latest shoots; SortDisplayedShoot then chooses SortedShoot in priority order and records the
 * status that ShootTitleStatus reads. LoadNotifications fills Alerts and the unread AlertCount.
 * Tapping alerts marks unread ones read, opens AlertsViewModel, and reloads notifications if that
 * view returns true.
 */
using System.Threading.Tasks;
using BriteRen.Common.Models;
using BriteRen.Common.ViewModels.Shoots;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Enum;
using System.Linq;
using BriteRen.Common.Resources;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Navigation;
using System.Collections.Generic;
using System;

namespace BriteRen.Common.ViewModels.MainView
{
    public class HomeDrawerViewModel : BaseViewModel<ViewModelParameterBase>
    {
        readonly IShootService _shootService;
        readonly INotificationService _notificationService;
        readonly IMvxMessenger _messenger;
        /// <summary>
        /// Both tokens are kept in fields because MvvmCross messenger subscriptions are weakly
        /// referenced by default and end when their token is collected.
        /// </summary>
        MvxSubscriptionToken _shootSubscriptionToken;
        MvxSubscriptionToken _listOfShootSubscriptionToken;

        /// <summary>
        /// Set only by SortDisplayedShoot; until shoots are loaded it keeps the enum's default
        /// value, which GetLatestShootStatus maps through its switch.
        /// </summary>
        SortedShootStatus _sortedShootStatus;

        Shoot _sortedShoot;
        Shoot _latestShoot;
        Shoot _nextShoot;
        Shoot _inProgressShoot;

        ICollection<Shoot> _listOfShoots;

        List<Notification> _alerts;
        int _alertCount = 0;

        public Shoot SortedShoot
        {
            get => _sortedShoot;
            set
            {
                // The four display strings read SortedShoot, so each is re-raised here;
                // ShootTitleStatus is not, because it reads _sortedShootStatus instead.
                SetProperty(ref _sortedShoot, value);
                RaisePropertyChanged(() => ShootTitleStatus);
                RaisePropertyChanged(() => DateStatus);
                RaisePropertyChanged(() => LocationStatus);
                RaisePropertyChanged(() => RecentShootButtonStatus);
            }
        }

        public Shoot LatestShoot
        {
            get => _latestShoot;
            set => SetProperty(ref _latestShoot, value);
        }

        public Shoot NextShoot
        {
            get => _nextShoot;
            set => SetProperty(ref _nextShoot, value);
        }

        public Shoot InProgressShoot
        {
            get => _inProgressShoot;
            set => SetProperty(ref _inProgressShoot, value);
        }

        public ICollection<Shoot> ListOfShoots
        {
            get => _listOfShoots;
            set
            {
                // The completed and upcoming counts are computed from this list on every read, so
                // they are re-raised whenever it is replaced.
                SetProperty(ref _listOfShoots, value);
                RaisePropertyChanged(() => CompletedShoots);
                RaisePropertyChanged(() => UpcomingShoots);
            }
        }

        public List<Notification> Alerts
        {
            get => _alerts;
            set
            {
                SetProperty(ref _alerts, value);
                RaisePropertyChanged(() => AlertCount);
                RaisePropertyChanged(() => ShowAlertCount);
                RaisePropertyChanged(() => HomeTrayAlertCount);
            }
        }

        public int AlertCount
        {
            get => _alertCount;
            set
            {
                SetProperty(ref _alertCount, value);
                RaisePropertyChanged(() => ShowAlertCount);
                RaisePropertyChanged(() => HomeTrayAlertCount);
            }
        }

        public bool ShowAlertCount => AlertCount > 0;
        public string ShootTitleStatus => GetLatestShootStatus();
        /// <summary>
        /// A missing featured shoot or date shows the no-shoots text; LocationStatus likewise falls
        /// back to MakeYourOwn when there is no shoot, location or title.
        /// </summary>
        public string DateStatus => SortedShoot?.Date is null ? StringResources.YouHaveNoShoots : SortedShoot.Date.ToFullDateString();
        public string LocationStatus => SortedShoot?.Location?.Title ?? StringResources.MakeYourOwn;
        public string RecentShootButtonStatus => SortedShoot is null ? StringResources.Go : StringResources.View;
        /// <summary>
        /// ListOfShoots is null until loading finishes or a message arrives, or after a failed
        /// load; the counts then read 0.
        /// </summary>
        public string CompletedShoots => string.Format(StringResources.TotalCompleted, ListOfShoots?.Count(completed => completed.TimeStatus == TimeStatus.Past).ToString() ?? "0");
        /// <summary>
        /// Present and Future both count as upcoming, while CompletedShoots counts only Past; a
        /// shoot with any other TimeStatus falls in neither count.
        /// </summary>
        public string UpcomingShoots => string.Format(StringResources.TotalUpcomingOrProgress, ListOfShoots?.Count(futureShoots => futureShoots.TimeStatus == TimeStatus.Present || futureShoots.TimeStatus == TimeStatus.Future).ToString() ?? "0");
        public string HomeTrayAlertCount => string.Format(StringResources.HomeTreiAlertCount, AlertCount);

        /// <summary>
        /// Each read of these properties builds a new command instance around the same handler.
        /// </summary>
        public IMvxAsyncCommand ShowAlertsCommand => new MvxAsyncCommand(NotificationsButtonTapped);
        public IMvxAsyncCommand RecentShootButtonCommand => new MvxAsyncCommand(RecentShootButtonTapped);

        public HomeDrawerViewModel(IMvxNavigationService navigationService,
                                   IUserInteractionService userInteractionService,
                                   IPushNotificationService pushNotificationService,
                                   IPlatformService platformService,
                                   IAnalyticsService analyticsService,
                                   IShootService shootService,
                                   IMvxMessenger messenger,
                                   INotificationService notificationService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _shootService = shootService;
            _messenger = messenger;
            _notificationService = notificationService;

            // LoadData is not awaited, so the constructor returns while loading continues;
            // LoadShootEventsAsync catches and tracks its own exceptions.
            LoadData();
        }

        async Task LoadData()
        {
            // The null checks keep one subscription per message type if LoadData runs again.
            if (_shootSubscriptionToken is null)
            {
                // A ShootMessage only replaces LatestShoot; SortedShoot and the title status are
                // not recomputed from it.
                _shootSubscriptionToken = _messenger.Subscribe<ShootMessage>(msg => LatestShoot = msg.LatestShoot);
            }

            if (_listOfShootSubscriptionToken is null)
            {
                _listOfShootSubscriptionToken = _messenger.Subscribe<ListOfShootsMessage>(msg => ListOfShoots = msg.ListOfShoots);
            }

            // A list already delivered by ListOfShootsMessage skips the service fetch.
            if (ListOfShoots is null)
            {
                await LoadShootEventsAsync();
            }
        }

        public async Task LoadShootEventsAsync()
        {
            try
            {
                ListOfShoots = await _shootService.GetShootEventsAsync();
                // An empty list leaves the picked shoots, SortedShoot and the status as they were.
                if (ListOfShoots.Count > 0)
                {
                    // Descending order lets FirstOrDefault find the most recent past shoot and
                    // LastOrDefault the soonest future one: with dates 10th, 5th and 1st and today
                    // the 6th, LatestShoot is the 5th and NextShoot is the 10th.
                    ListOfShoots = ListOfShoots.OrderByDescending(shoot => shoot.Date).ToList();

                    // Cancelled shoots are excluded from all three picks, and in-progress requires
                    // Date to equal DateTime.Today exactly, so a date carrying a time of day does
                    // not match.
                    InProgressShoot = ListOfShoots.Where(item => item.Status != ShootStatus.Cancelled)
                                                .FirstOrDefault(shoot => shoot.Date == DateTime.Today);

                    LatestShoot = ListOfShoots.Where(item => item.Status != ShootStatus.Cancelled)
                                               .FirstOrDefault(shoot => shoot.Date < DateTime.Today);

                    NextShoot = ListOfShoots.Where(item => item.Status != ShootStatus.Cancelled)
                                              .LastOrDefault(shoot => shoot.Date > DateTime.Today);

                    _sortedShootStatus = SortDisplayedShoot();

                    // The status field is assigned without notification, so ShootTitleStatus is
                    // raised by hand after SortDisplayedShoot has stored it.
                    RaisePropertyChanged(() => ShootTitleStatus);
                }
            }
            catch (Exception e)
            {

                var information = new Dictionary<string, string> { { "HomeDrawer", "LoadShootEventsAsync Exception" } };
                AnalyticsService.TrackError(e, information);
            }
        }

        public async Task LoadNotifications()
        {
            try
            {
                // On failure the exception is swallowed and Alerts keeps its previous value, which
                // the count below then uses.
                Alerts = await _notificationService.GetNotificationsAsync();
            }
            catch (Exception){}

            // Only unread alerts count, and a null Alerts gives 0; the Alerts setter has already
            // raised AlertCount, but the new value arrives only here.
            AlertCount = Alerts?.Where(alert => !alert.Read).Count() ?? 0;
        }

        async Task RecentShootButtonTapped()
        {
            // With a featured shoot this opens its detail view with NavigatedFromUpload set; with
            // none it opens shoot arranging with no days marked.
            if (!(SortedShoot is null))
            {
                var shootEvent = new ShootEventItemViewModel(SortedShoot, null, null, _shootService.GetUserStatusForEvent(SortedShoot), showView: true);
                var shootViewModelParameters = new UpcomingShootViewModel.Parameters
                {
                    SelectedItemViewModel = shootEvent,
                    ShootId = SortedShoot.Id,
                    NavigatedFromUpload = true
                };

                await NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(shootViewModelParameters);
            }
            else
            {
                var viewModelBundle = new ArrangeShootViewModel.Parameters
                {
                    DaysWithShoots = new List<DateTime>(),
                };
                await NavigationService.Navigate<ArrangeShootViewModel, ArrangeShootViewModel.Parameters>(viewModelBundle);
            }
        }

        string GetLatestShootStatus()
        {
            switch (_sortedShootStatus)
            {
                case SortedShootStatus.InProgress:
                    return StringResources.ShootInProgress;
                case SortedShootStatus.NextShoot:
                    return StringResources.NextShoot;
                case SortedShootStatus.LatestShoot:
                    return StringResources.RecentShoot;
                default:
                    return StringResources.EnterShoot;
            }
        }

        SortedShootStatus SortDisplayedShoot()
        {
            // Priority is today's shoot, then the soonest upcoming one, then the most recent past
            // one; with a shoot today and one tomorrow, today's is featured.
            if (!(InProgressShoot is null))
            {
                SortedShoot = InProgressShoot;
                return SortedShootStatus.InProgress;
            }

            if (!(NextShoot is null))
            {
                SortedShoot = NextShoot;
                return SortedShootStatus.NextShoot;
            }

            if (!(LatestShoot is null))
            {
                SortedShoot = LatestShoot;
                return SortedShootStatus.LatestShoot;
            }

            // With nothing found, SortedShoot is left as it was and only the status becomes
            // NoShoot.
            return SortedShootStatus.NoShoot;
        }

        async Task NotificationsButtonTapped()
        {
            // Unread alerts are marked on the server before the alerts view opens; failures there
            // are swallowed so navigation still happens.
            await MarkNotificationsAsRead();

            var alertParameters = new AlertsViewModel.Parameters
            {
                Alerts = this.Alerts
            };
            // The alerts view returns a bool; true triggers a reload so Alerts and AlertCount
            // reflect the server's read state.
            var shouldRefreshAlerts = await NavigationService.Navigate<AlertsViewModel, AlertsViewModel.Parameters, bool>(alertParameters);
            if (shouldRefreshAlerts)
            {
                await LoadNotifications();
            }
        }

        async Task MarkNotificationsAsRead()
        {
            try
            {
                // Only ids of unread alerts are sent; local Read flags and AlertCount are not
                // changed here and update only when LoadNotifications runs.
                var unreadAlerts = Alerts?.Where(alert => !alert.Read).Select(item => item.Id).ToList();
                await _notificationService.MarkNotificationsAsReadAsync(unreadAlerts);
            }
            catch { }
        }
    }
}
