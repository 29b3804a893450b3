/*
 * Provides base view models for the MvvmCross app. The non-generic class offers a resource-string
 * indexer, a broadcast-capable SetProperty and a static drawer flag. The generic class repeats the
 * indexer and SetProperty, and its CanOpenDrawer forwards to that same static, so all view models
 * share one flag. It holds the injected services, shows a loader while busy and routes push
 * notifications once its view appears. Closing runs GoBack, then OnClose, then
 * CloseWithResultAsync, which unsubscribes messages before asking navigation to close.
 */
using System.Threading.Tasks;
using System;
using System.Runtime.CompilerServices;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Services;
using BriteRen.Common.Helpers;
using MvvmCross.Core.Navigation;
using BriteRen.Common.EventArguments;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Offline;
using BriteRen.Common.Enum;

namespace BriteRen.Common.ViewModels
{
    public abstract class BaseViewModel : MvxViewModel
    {
        /// <summary>
        /// Static, so it is shared by every view model; ViewDisappearing resets it to false.
        /// </summary>
        public static bool CanOpenDrawer { get; set; }

        /// <summary>
        /// Lets bindings fetch a localized string by key; see StringResourceHelpers for the
        /// fallbacks.
        /// </summary>
        public string this[string stringResourceKey]
        {
            get
            {
                return StringResourceHelpers.GetValueFromKey(stringResourceKey);
            }
        }

        /// <summary>
        /// When broadcast is true, the value is stored and the change is raised even if the value is
        /// equal. This lets a binding refresh after setting the same value again.
        /// </summary>
        public bool SetProperty<T>(ref T storage, T value, bool broadcast = false, [CallerMemberName] string propertyName = null)
        {
            if (broadcast)
            {
                storage = value;
                RaisePropertyChanged(propertyName);
                return true;
            }

            // Without broadcast, the MvvmCross overload only stores and raises when the value
            // differs.
            return SetProperty(ref storage, value, propertyName);
        }
    }

    /// <summary>
    /// Fixes the result type to bool for screens that take a parameter but return nothing
    /// meaningful.
    /// </summary>
    public abstract class BaseViewModel<TParameter> : BaseViewModel<TParameter, bool>
    {
        public BaseViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
                : base(
                      navigationService,
                      userInteractionService,
                      pushNotificationService,
                      platformService,
                      analyticsService)
        {
        }
    }

    public abstract class BaseViewModel<TParameter, TResult> : MvxViewModel<TParameter, TResult>, IBaseViewModel
    {
        protected readonly IMvxNavigationService NavigationService;
        protected readonly IUserInteractionService UserInteractionService;
        protected readonly IPlatformService PlatformService;
        protected readonly IPushNotificationService PushNotificationService;
        protected readonly IAnalyticsService AnalyticsService;

        /// <summary>
        /// Reads and writes the non-generic static, so both classes see the same value.
        /// </summary>
        public static bool CanOpenDrawer { get => BaseViewModel.CanOpenDrawer; set => BaseViewModel.CanOpenDrawer = value; }

        private string _title;
        private bool _isBusy;

        public virtual string Title
        {
            // The getter never returns null, and the setter stores an empty string for null.
            get => _title ?? string.Empty;
            set => SetProperty(ref _title, value ?? string.Empty);
        }

        public virtual bool IsBusy
        {
            get { return _isBusy; }
            // The loader is shown or dismissed on every set, even when the value is unchanged, so
            // setting true twice calls ShowLoader twice.
            protected set
            {
                if (value)
                {
                    UserInteractionService.ShowLoader(MessageResources.PleaseWait);
                }
                else
                {
                    UserInteractionService.DismissLoader();
                }

                SetProperty(ref _isBusy, value);
            }
        }

        public string this[string stringResourceKey]
        {
            get
            {
                return StringResourceHelpers.GetValueFromKey(stringResourceKey);
            }
        }

        public bool HasFocus { get; protected set; }

        public bool ShowTitleBarLogo { get; set; }

        public bool IgnorePushNotifications { get; set; }

        #region Commands
        /// <summary>
        /// Each read of the property creates a new command instance.
        /// </summary>
        public IMvxAsyncCommand GoBackCommand => new MvxAsyncCommand(OnGoBackAsync);

        public IMvxAsyncCommand CloseCommand => new MvxAsyncCommand(OnCloseAsync);

        public IMvxCommand OfflineInfoCommand => new MvxCommand(
            () => NavigationService.Navigate<OfflineInfoScreenViewModel>());
        #endregion

        public BaseViewModel(
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
        {
            NavigationService = navigationService;
            UserInteractionService = userInteractionService;
            PlatformService = platformService;
            PushNotificationService = pushNotificationService;
            AnalyticsService = analyticsService;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // HasFocus is true between ViewAppeared and ViewDisappearing.
            HasFocus = true;

            // Push handling is skipped when the view model opts out or has no push service.
            if (!IgnorePushNotifications && PushNotificationService != null)
            {
                PushNotificationService.ClearPushEvent();
                PushNotificationService.NavigateToNotificationLocation += NavigateToNotifications;
                // The handler is attached first, so if this call raises
                // NavigateToNotificationLocation, this view model already receives it.
                PushNotificationService.OpenStoredNotification();
            }
        }

        /// <summary>
        /// Routes a notification by its location: MainPage opens the phone store, GunInvitations
        /// opens pending invitations, Syndicate opens guns and Shoots opens the upcoming shoot for
        /// arguments.Id. Any other location does nothing.
        /// </summary>
        async void NavigateToNotifications(object sender, PushNotificationLocationArguments arguments)
        {
            if (arguments.Location == PushNotificationLocation.MainPage)
            {
                PlatformService.OpenPhoneStore();
            }

            if (arguments.Location == PushNotificationLocation.GunInvitations)
            {
                await NavigationService.Navigate<PendingInvitationsViewModel>();
            }

            if (arguments.Location == PushNotificationLocation.Syndicate)
            {
                await NavigationService.Navigate<GunsViewModel>();
            }

            if (arguments.Location == PushNotificationLocation.Shoots)
            {
                await NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(new UpcomingShootViewModel.Parameters
                {
                    ShootId = arguments.Id
                });
            }
        }

        public override void ViewDisappearing()
        {
            // Clears focus and the shared drawer flag before the base disappearing logic runs.
            HasFocus = false;
            BaseViewModel.CanOpenDrawer = false;
            base.ViewDisappearing();
        }

        /// <summary>
        /// By default, going back is the same as closing; subclasses override either step.
        /// </summary>
        public virtual async Task OnGoBackAsync()
        {
            await OnCloseAsync();
        }

        public virtual async Task OnCloseAsync()
        {
            await CloseWithResultAsync();
        }

        public virtual void UnsubscribeMessages()
        {
        }

        /// <summary>
        /// UnsubscribeMessages runs before the close. The default result is default(TResult), for
        /// example false when TResult is bool.
        /// </summary>
        protected virtual async Task CloseWithResultAsync(TResult result = default(TResult))
        {
            UnsubscribeMessages();
            await NavigationService.Close(this, result);
        }

        /// <summary>
        /// forceSet stores the value and raises the change even when the value is equal; otherwise
        /// the MvvmCross equality check applies.
        /// </summary>
        public bool SetProperty<T>(ref T storage, T value, bool forceSet = false, [CallerMemberName] string propertyName = null)
        {
            if (forceSet)
            {
                storage = value;
                RaisePropertyChanged(propertyName);
                return true;
            }

            return SetProperty(ref storage, value, propertyName);
        }

        /// <summary>
        /// An empty override, so subclasses need not handle the parameter.
        /// </summary>
        public override void Prepare(TParameter parameter)
        {
        }
    }
}
