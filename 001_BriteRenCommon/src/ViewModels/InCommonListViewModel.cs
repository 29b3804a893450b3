/*
 * Shows a titled list of items handed in through Parameters and routes taps: gun items open a chat
 * with that gun, and shoot items open the upcoming shoot screen. Prepare must run first to set the
 * list and the flags, and the flags decide how the current flow is closed before navigating. When
 * CanClickOnCells is false, taps only reach the base handler.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using SendBird;
using BriteRen.Common.Messages;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.ViewModels
{
    public class InCommonListViewModel : BaseListViewModel<BaseItemViewModel, InCommonListViewModel.Parameters>
    {
        private readonly IMvxMessenger _messenger;
        private readonly IAuthenticationService _authenticationService;
        private bool _comingFromLocationDetails;
        private bool _comingFromInCommon;
        /// <summary>
        /// Defaults to true, so cells stay clickable when Prepare gets a null parameter.
        /// </summary>
        private bool _canClickOnCells = true;

        public InCommonListViewModel(IMvxMessenger messenger,
                                     IAuthenticationService authenticationService,
                                     IMvxNavigationService navigationService,
                                     IUserInteractionService userInteractionService,
                                     IPushNotificationService pushNotificationService,
                                     IPlatformService platformService,
                                     IAnalyticsService analyticsService)
                                     : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _messenger = messenger;
            _authenticationService = authenticationService;
        }

        public override void Prepare(Parameters parameter)
        {
            // A null parameter leaves the title, the items and every flag at their defaults.
            if (parameter != null)
            {
                Title = parameter.ScreenTitle;
                Items = parameter.Items;
                _canClickOnCells = parameter.CanClickOnCells;
                _comingFromLocationDetails = parameter.ComingFromLocationDetails;
                _comingFromInCommon = parameter.ComingFromInCommon;
            }
        }

        protected override Task OnItemClickAsync(BaseItemViewModel item)
        {
            if (_canClickOnCells)
            {
                // In the in-common flow, a shoot tap opens the shoot, then closes this screen and
                // returns early; the base click handler still runs.
                if (_comingFromInCommon)
                {
                    if (item is ShootEventItemViewModel shootEventViewModel)
                    {
                        var data = new Dictionary<string, string>
                        {
                            { "Click", "User clicks on in common shoot" },
                            { "Navigation", "Navigates to Upcoming Shoot screen" }
                        };
                        AnalyticsService.TrackEvent("Guns", data);
                        NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(new UpcomingShootViewModel.Parameters { SelectedItemViewModel = shootEventViewModel });
                        ChangePresentation(new MvxClosePresentationHint(this));
                        return base.OnItemClickAsync(item);
                    }
                }

                // Outside that case, a gun item starts a chat, and a shoot item finishes the
                // current flow, switches the main screen to Shoots, then opens the shoot.
                if (item is GunsInviteGunItemViewModel gunItemViewModel)
                {
                    HandleChatWith(gunItemViewModel.Gun);
                }
                else if (item is ShootEventItemViewModel shootItemViewModel)
                {
                    ChangePresentation(new FinishCurrentFlowPresentationHint());
                    _messenger.Publish(new NavigateToScreenMessage(this, Enum.MainScreen.Shoots));
                    var data = new Dictionary<string, string>
                    {
                        { "Navigation", "Navigates to Upcoming Shoot screen" }
                    };
                    AnalyticsService.TrackEvent("Guns", data);
                    NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(new UpcomingShootViewModel.Parameters { SelectedItemViewModel = shootItemViewModel });
                }
            }

            // Reached on every other path, including taps ignored while clicks are off.
            return base.OnItemClickAsync(item);
        }

        private void HandleChatWith(Models.Gun gun)
        {
            // The channel holds the current user and the gun; the true argument asks SendBird for
            // a distinct channel, so one that already has exactly these members is reused.
            var memberList = new List<string>();
            memberList.Add(_authenticationService.UserDetails.UserId);
            memberList.Add(gun.Id);

            IsBusy = true;
            GroupChannel.CreateChannelWithUserIds(memberList, true, (channel, e) =>
            {
                // Busy state ends on either outcome; navigation is marshalled to the main thread
                // because the callback may run on another thread.
                IsBusy = false;
                if (e == null)
                {
                    InvokeOnMainThread(() =>
                    {
                        var data = new Dictionary<string, string>
                        {
                            { "Click", "Creates new chat" },
                            { "Navigation", "Navigates to Chat screen" }
                        };
                        AnalyticsService.TrackEvent("Guns", data);
                        if (_comingFromLocationDetails)
                        {
                            // Screens reached from location details first finish their flow, then
                            // the Guns main screen is selected before the chat is opened on top.
                            ChangePresentation(new FinishCurrentFlowPresentationHint());
                        }
                        _messenger.Publish(new NavigateToScreenMessage(this, Enum.MainScreen.Guns));
                        NavigationService.Navigate<Guns.ChatViewModel, Guns.ChatViewModel.Parameters>(new Guns.ChatViewModel.Parameters { Gun = gun, ChatChannel = channel, SelectedSyndicate = null });
                    });
                }
                else
                {
                    // On failure the error is only tracked, and the user stays on this screen.
                    var data = new Dictionary<string, string>
                    {
                        { "InCommonLisy", "HandleChatWith SendBirdException" }
                    };
                    AnalyticsService.TrackError(e, data);
                }
            });
        }

        /// <summary>
        /// Inputs copied once in Prepare.
        /// </summary>
        public class Parameters
        {
            public string ScreenTitle { get; set; }
            public MvxObservableCollection<BaseItemViewModel> Items { get; set; }
            public bool CanClickOnCells { get; set; }
            public bool ComingFromLocationDetails { get; set; }
            public bool ComingFromInCommon { get; set; }
        }
    }
}
