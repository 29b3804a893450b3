/*
 * Drives a screen comparing the signed-in user with one other gun, listing the guns and shoots the
 * two have in common. Prepare stores the other gun from the navigation parameters, and the first
 * ViewAppeared starts LoadInCommonDetails. That load fetches the user's own gun, the user's shoot
 * dates and the in-common details, then turns them into item collections. The commands then use
 * that loaded state: they open the full lists, start a chat, start arranging a shoot or close the
 * screen. Opening the shoot list subscribes to ReloadDataMessage so the data reloads later, and
 * UnsubscribeMessages releases that subscription.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using SendBird;
using BriteRen.Common.Enum;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Guns;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BriteRen.Common.ViewModels
{
    public class InCommonViewModel : BaseViewModel<InCommonViewModel.Parameters>
    {
        private readonly IMvxMessenger _messenger;
        private readonly IGunService _gunService;
        private readonly IShootService _shootService;
        private readonly IAuthenticationService _authenticationService;

        /// <summary>
        /// Null means not subscribed. HandleSeeAllShoots sets it on first use, and it is kept so
        /// UnsubscribeMessages can release the subscription.
        /// </summary>
        private MvxSubscriptionToken _reloadDataSubscriptionToken;
        private int _amountGunsSelected;
        /// <summary>
        /// Filled during loading and handed to the arrange-shoot screen as DaysWithShoots; it stays
        /// null if loading fails before this step, and then null is passed on.
        /// </summary>
        private ICollection<DateTime> _shootDates;


        private Gun _userGun;
        public Gun UserGun
        {
            get => _userGun;
            set => SetProperty(ref _userGun, value);
        }

        private Gun _gun;
        public Gun Gun
        {
            get => _gun;
            set
            {
                // The three texts below interpolate Gun.FirstName, so they are raised again
                // whenever the gun changes.
                SetProperty(ref _gun, value);
                RaisePropertyChanged(() => YouAndGunText);
                RaisePropertyChanged(() => ChatWithText);
                RaisePropertyChanged(() => CreateShootWithText);
            }
        }

        private bool _showChatWithButton;
        public bool ShowChatWithButton
        {
            get => _showChatWithButton;
            set => SetProperty(ref _showChatWithButton, value);
        }

        private bool _loading;
        public bool Loading
        {
            get => _loading;
            set
            {
                // The Has* flags are forced false while loading, so their bindings must
                // re-evaluate each time this flips.
                SetProperty(ref _loading, value);
                RaisePropertyChanged(() => HasGunsInCommon);
                RaisePropertyChanged(() => HasShootsInCommon);
            }
        }

        private MvxObservableCollection<BaseItemViewModel> _gunsInCommon;
        public MvxObservableCollection<BaseItemViewModel> GunsInCommon
        {
            get => _gunsInCommon;
            set
            {
                // Notifications fire only when the whole collection is replaced, which is why the
                // loaders assign new collections instead of mutating this one.
                SetProperty(ref _gunsInCommon, value);
                RaisePropertyChanged(() => HasGunsInCommon);
                RaisePropertyChanged(() => GunsAmountText);
            }
        }

        private MvxObservableCollection<BaseItemViewModel> _shootsInCommon;
        public MvxObservableCollection<BaseItemViewModel> ShootsInCommon
        {
            get => _shootsInCommon;
            set
            {
                SetProperty(ref _shootsInCommon, value);
                RaisePropertyChanged(() => HasShootsInCommon);
                RaisePropertyChanged(() => ShootsAmountText);
            }
        }

        /// <summary>
        /// Makes ViewAppeared load only once; later refreshes come only through ReloadDataMessage.
        /// </summary>
        private bool _firstLoad = true;

        public string YouAndGunText => $"{StringResources.YouAndText}{Gun.FirstName}";

        /// <summary>
        /// A count of 1 gives "1 " plus the singular text; a null collection gives "0 " plus the
        /// plural text, because null == 1 is false.
        /// </summary>
        public string GunsAmountText => $"{GunsInCommon?.Count ?? 0} {(GunsInCommon?.Count == 1 ? StringResources.GunCount : StringResources.GunsCount)}";

        public string ShootsAmountText => $"{ShootsInCommon?.Count ?? 0} {(ShootsInCommon?.Count == 1 ? StringResources.ShootCount : StringResources.ShootsCount)}";

        /// <summary>
        /// Nothing shown here assigns _amountGunsSelected, so it keeps its default of 0. If it held
        /// 11, the badge would show and GunBadgeText would read "+3".
        /// </summary>
        public bool ShowGunBadge => _amountGunsSelected > 8;

        public string GunBadgeText => $"+{_amountGunsSelected - 8}";

        /// <summary>
        /// With a null collection the lifted comparison null &gt; 0 is false, so the flag is false.
        /// </summary>
        public bool HasGunsInCommon => !Loading && GunsInCommon?.Count > 0;



        public bool HasShootsInCommon => !Loading && ShootsInCommon?.Count > 0;

        public string ChatWithText => $"{StringResources.ChatWith}{Gun.FirstName}";

        public string CreateShootWithText => $"{StringResources.CreateNewShootWith}{Gun.FirstName}";

        /// <summary>
        /// Each read builds a new command whose CanExecute checks Loading when it is evaluated.
        /// Only the close command has no such guard.
        /// </summary>
        public IMvxCommand SeeAllGunsInCommand => new MvxCommand(HandleSeeAllGuns, () => !Loading);

        public IMvxCommand SeeAllShootInCommand => new MvxCommand(HandleSeeAllShoots, () => !Loading);

        public IMvxAsyncCommand ChatWithCommand => new MvxAsyncCommand(HandleChatWith, () => !Loading);

        public IMvxCommand CreateShootWithGunCommand => new MvxCommand(HandleCreateNewShootWith, () => !Loading);

        public IMvxCommand CloseScreenCommand => new MvxCommand(HandleCloseScreen);


        //Images
        public CloudinaryOptions GunCloudinaryOptions { get; } = new CloudinaryOptions { Rounded = true, Height = 40, Width = 40 };
        public CloudinaryOptions SyndicateCloudinaryOptions { get; } = new CloudinaryOptions { Rounded = true, Height = 22, Width = 22 };
        public CloudinaryOptions ShootCloudinaryOptions { get; } = new CloudinaryOptions { Height = 94, Width = 94 };


        public InCommonViewModel(
            IMvxMessenger messenger,
            IGunService gunService,
            IShootService shootService,
            IAuthenticationService authenticationService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
            _gunService = gunService;
            _shootService = shootService;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// Runs before the view appears, so Gun and the title exist before any binding or load
        /// reads Gun.FirstName or Gun.Id.
        /// </summary>
        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                ShowChatWithButton = parameter.ComingFromSearch;
                Gun = parameter.Gun;
                Title = $"{StringResources.YouAndTitle}{Gun.FirstName.ToUpper()}";
            }
        }

        public override void ViewAppeared()
        {
            // Clearing the flag before starting the load means a second appearance while the first
            // load is running does not start another.
            if (_firstLoad)
            {
                _firstLoad = false;
                LoadInCommonDetails();
            }
        }

        public override void UnsubscribeMessages()
        {
            // Setting the token back to null lets a later HandleSeeAllShoots subscribe again.
            if (_reloadDataSubscriptionToken != null)
            {
                _messenger.Unsubscribe<ReloadDataMessage>(_reloadDataSubscriptionToken);
                _reloadDataSubscriptionToken = null;
            }
        }

        #region Async Methods
        /// <summary>
        /// Loading stays true for the whole sequence, and finally resets it on success and on
        /// failure. Any exception is sent to analytics and swallowed, leaving the previous
        /// collections in place.
        /// </summary>
        private async Task LoadInCommonDetails()
        {
            try
            {
                Loading = true;
                
                var user = await _gunService.GetGunUserDetailsAsync();
                // A null result keeps whatever UserGun already held. BuildGunsInCommon reads
                // UserGun.Id, so the user gun is fetched before the guns are built.
                if (user != null)
                    UserGun = user;

                _shootDates = await _shootService.GetShootDatesAsync();

                var inCommonDetails = await _gunService.CheckDetailsInCommonAsync(Gun.Id);
                // Empty lists replace the previous collections too, so a reload that returns no
                // items clears them.
                GunsInCommon = BuildGunsInCommon(inCommonDetails.Guns, SyndicateCloudinaryOptions);

                // Unlike the guns builder, this one assigns ShootsInCommon itself instead of
                // returning the collection.
                BuildShootsInCommon(inCommonDetails.Events);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string>
                {
                    { "InCommon", $"LoadInCommonDetails Exception" }
                };
                AnalyticsService.TrackError(ex, properties);
            }
            finally
            {
                Loading = false;
            }
        }
        #endregion

        /// <summary>
        /// Leaves out both the user's own gun and the gun being viewed. For guns [A, user, viewed]
        /// only A is kept. The image options decide the avatar size: 22 on this screen and 40 on
        /// the full list.
        /// </summary>
        private MvxObservableCollection<BaseItemViewModel> BuildGunsInCommon(ICollection<Gun> guns, CloudinaryOptions cloudinaryOptions)
        {
            var gunsInCommon = new MvxObservableCollection<BaseItemViewModel>();

            foreach (var gun in guns)
            {
                if (gun.Id != UserGun.Id && gun.Id != Gun.Id)
                {
                    gunsInCommon.Add(new GunsInviteGunItemViewModel(gun, cloudinaryOptions));
                }
            }

            return gunsInCommon;
        }

        private void BuildShootsInCommon(ICollection<Shoot> shoots)
        {
            var shootsInCommon = new MvxObservableCollection<BaseItemViewModel>();

            foreach (var shoot in shoots)
            {
                // Each shoot's item gets the user's status for that event from the shoot service,
                // along with the large shoot image and the small syndicate image options.
                shootsInCommon.Add(new ShootEventItemViewModel(shoot, ShootCloudinaryOptions, SyndicateCloudinaryOptions, _shootService.GetUserStatusForEvent(shoot), false, false));
            }

            ShootsInCommon = shootsInCommon;
        }

        #region Commands Methods
        private void HandleSeeAllGuns()
        {
            // Returns early on a null or empty list, so nothing is tracked and no navigation
            // happens.
            if (GunsInCommon.IsNullOrEmpty())
                return;

            // Pulls the Gun models back out of the items so they can be rebuilt with the larger
            // 40-pixel options, instead of reusing this screen's 22-pixel items.
            var gunsInCommon = GunsInCommon.Select(item => (item as GunsInviteGunItemViewModel).Gun).ToList();

            var properties = new Dictionary<string, string>
            {
                { "Click", "See all guns in common" },
                { "Navigation", $"Navigates to In Common List screen" }
            };
            AnalyticsService.TrackEvent("UpcomingShoot", properties);

            var navigationParameter =
                new InCommonListViewModel.Parameters
                {
                    ScreenTitle = StringResources.GunsInCommonTitle,
                    Items = BuildGunsInCommon(gunsInCommon, GunCloudinaryOptions)
                };

            NavigationService.Navigate<InCommonListViewModel, InCommonListViewModel.Parameters>(navigationParameter);
        }

        private void HandleSeeAllShoots()
        {
            var properties = new Dictionary<string, string>
            {
                { "Click", "See all shoots in common" },
                { "Navigation", $"Navigates to In Common List screen" }
            };
            AnalyticsService.TrackEvent("UpcomingShoot", properties);

            // Subscribes only once. The list screen opened below has clickable shoot cells, and
            // any ReloadDataMessage published afterwards reruns LoadInCommonDetails here.
            if (_reloadDataSubscriptionToken == null)
            {
                _reloadDataSubscriptionToken = _messenger.Subscribe<ReloadDataMessage>(async (reloadDataMessage) =>
                {
                    await LoadInCommonDetails();
                });
            }

            var navigationParameter =
                new InCommonListViewModel.Parameters
                {
                    CanClickOnCells = true,
                    ComingFromInCommon = true,
                    Items = ShootsInCommon,
                    ScreenTitle = StringResources.ShootsInCommonTitle
                };

            NavigationService.Navigate<InCommonListViewModel, InCommonListViewModel.Parameters>(navigationParameter);
        }

        /// <summary>
        /// The channel members are the signed-in user's id and the viewed gun's id. True is passed
        /// as the SendBird distinct flag, so an existing channel with the same two members is
        /// reused. IsBusy stays set until the callback arrives.
        /// </summary>
        private async Task HandleChatWith()
        {
            var members = new List<string>();

            members.Add(_authenticationService.UserDetails.UserId);
            members.Add(Gun.Id);

            IsBusy = true;

            GroupChannel.CreateChannelWithUserIds(members, true, (channel, e) =>
            {
                // Cleared for both outcomes; when e is not null nothing else happens, so no
                // navigation occurs.
                IsBusy = false;

                if (e == null)
                {
                    // The SendBird callback is not assumed to run on the UI thread, so messaging
                    // and navigation are moved to the main thread.
                    InvokeOnMainThread(() =>
                    {
                        // Switches the main screen to the Guns tab before the chat is pushed; on
                        // iOS this screen is also closed so the chat opens from that tab.
                        _messenger.Publish(new NavigateToScreenMessage(this, MainScreen.Guns, false));

                        if (PlatformService.DeviceOS() == DeviceType.iOS)
                        {
                            OnCloseAsync();
                        }

                        var properties = new Dictionary<string, string>
                        {
                            { "Click", "Chat with gun" },
                            { "Navigation", $"Navigates to Chat screen" }
                        };
                        AnalyticsService.TrackEvent("UpcomingShoot", properties);

                        NavigationService.Navigate<ChatViewModel, ChatViewModel.Parameters>(new ChatViewModel.Parameters { Gun = Gun, ChatChannel = channel, SelectedSyndicate = null });
                    });
                }
            });
        }

        /// <summary>
        /// Switches the main screen to Shoots and dismisses this screen before opening the
        /// arrange-shoot screen. On Android the whole current flow is finished; on other platforms
        /// only this screen is closed. The selected gun and the loaded shoot dates go to the new
        /// screen.
        /// </summary>
        private void HandleCreateNewShootWith()
        {
            _messenger.Publish(new NavigateToScreenMessage(this, MainScreen.Shoots, false));

            if (PlatformService.DeviceOS() == DeviceType.Android)
            {
                ChangePresentation(new FinishCurrentFlowPresentationHint());
            }
            else
            {
                OnCloseAsync();
            }

            var properties = new Dictionary<string, string>
            {
                { "Click", "Create new shoot with gun" },
                { "Navigation", $"Navigates to Arrange Shoot screen" }
            };
            AnalyticsService.TrackEvent("UpcomingShoot", properties);

            NavigationService.Navigate<ArrangeShootViewModel, ArrangeShootViewModel.Parameters>(
                new ArrangeShootViewModel.Parameters
                {
                    SelectedGun = Gun,
                    DaysWithShoots = _shootDates?.ToList()
                });
        }

        private void HandleCloseScreen()
        {
            // ShowChatWithButton mirrors ComingFromSearch. When the screen was reached from search
            // on Android, the whole flow is finished instead of just closing this screen.
            if (ShowChatWithButton && PlatformService.DeviceOS() == DeviceType.Android)
            {
                ChangePresentation(new FinishCurrentFlowPresentationHint());
            }
            else
            {
                OnCloseAsync();
            }
        }
        #endregion

        #region Public Classes
        /// <summary>
        /// ComingFromSearch controls both the chat button and how closing behaves; Gun must be set
        /// because every text and load reads it.
        /// </summary>
        public class Parameters
        {
            public bool ComingFromSearch { get; set; }
            public Gun Gun { get; set; }
        }
        #endregion
    }
}
