/*
 * Fills two lists of invitation rows, received gun invites and sent requests still waiting, and
 * keeps the flags that say whether each list has rows. With a non-null parameter, Prepare builds
 * the lists from it and Initialize skips loading; without one, Initialize fetches notifications
 * and guns itself. Each received row can raise Chat, which opens a one-to-one chat after ending
 * this flow. Deleting a sent row removes that gun through the gun service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels
{
    /// <summary>
    /// Gun invitations received (accept or decline) and sent (swipe to delete). Opened from the
    /// guns tab with both lists, or from a push with none, in which case they are loaded here.
    /// </summary>
    public class PendingInvitationsViewModel : BaseViewModel<PendingInvitationsViewModel.Parameters>
    {
        public class Parameters
        {
            public List<Notification> InvitationList { get; set; }

            public List<Gun> RequestedGuns { get; set; }
        }

        private readonly IAuthenticationService _authenticationService;
        private readonly IGunService _gunService;
        private readonly INotificationService _notificationService;
        private readonly IChatService _chatService;
        /// <summary>
        /// True once Prepare got a parameter, even one whose lists are null. Initialize then loads
        /// nothing, since MvvmCross calls Prepare before Initialize.
        /// </summary>
        private bool _prepared;

        /// <summary>
        /// Both lists are created once and refilled in place, so bindings to them stay attached.
        /// The Has flags are computed and must be raised by hand after every change.
        /// </summary>
        public MvxObservableCollection<PendingInvitationItemViewModel> InvitationsReceivedList { get; } = new MvxObservableCollection<PendingInvitationItemViewModel>();

        public MvxObservableCollection<PendingInvitationItemViewModel> InvitationsSentList { get; } = new MvxObservableCollection<PendingInvitationItemViewModel>();

        public bool HasReceivedInvitations => InvitationsReceivedList.Count > 0;

        public bool HasSentInvitations => InvitationsSentList.Count > 0;

        /// <summary>
        /// DeleteSentInvitationAsync removes the row passed in only after the server confirms.
        /// </summary>
        public IMvxAsyncCommand<PendingInvitationItemViewModel> ItemDeletedCommand => new MvxAsyncCommand<PendingInvitationItemViewModel>(DeleteSentInvitationAsync);

        public PendingInvitationsViewModel(
            IAuthenticationService authenticationService,
            IGunService gunService,
            INotificationService notificationService,
            IChatService chatService,
            IMvxNavigationService navigationService,
            IUserInteractionService userInteractionService,
            IPushNotificationService pushNotificationService,
            IPlatformService platformService,
            IAnalyticsService analyticsService)
            : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _gunService = gunService;
            _notificationService = notificationService;
            _chatService = chatService;
        }

        public override void Prepare(Parameters parameter)
        {
            if (parameter != null)
            {
                _prepared = true;
                BuildLists(parameter.InvitationList, parameter.RequestedGuns);
            }
        }

        /// <summary>
        /// Example: opened from a push with no parameter, _prepared is still false, so both lists
        /// come from the services here.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            if (!_prepared)
            {
                await LoadInvitationsAsync();
            }
        }

        /// <summary>
        /// Raised again once the view exists, so the view can set up swiping on the sent list.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            RaisePropertyChanged(() => HasReceivedInvitations);
            RaisePropertyChanged(() => HasSentInvitations);
        }

        /// <summary>
        /// Same selection as the guns tab: gun invites received, and guns still waiting that have
        /// not invited the user themselves.
        /// </summary>
        private async Task LoadInvitationsAsync()
        {
            try
            {
                IsBusy = true;
                // Only gun-invite notifications are kept; other alert types stay out of the
                // received list.
                var invitations = (await _notificationService.GetNotificationsAsync())
                    .FindAll(item => item.NotificationType == AlertType.GunInvite);
                // A requested gun whose id matches an invitation's sender is dropped, so a gun who
                // has also invited the user appears only under received. For example, gun g1
                // marked Requested plus an invite from g1 gives one row, not two.
                var requestedGuns = (await _gunService.GetGunsForUserAsync())
                    .Where(gun => gun.Accepted == GunConnected.Requested && invitations.All(item => item.Sender.Id != gun.Id))
                    .ToList();
                BuildLists(invitations, requestedGuns);
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "PendingInvitations", "LoadInvitationsAsync Exception" } });
                UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void BuildLists(List<Notification> invitations, List<Gun> requestedGuns)
        {
            // Both lists are cleared before filling, so calling this again replaces rather than
            // appends. Null lists give empty ones.
            InvitationsReceivedList.Clear();
            foreach (var invitation in invitations ?? new List<Notification>())
            {
                var item = new PendingInvitationItemViewModel(invitation, _gunService, AnalyticsService);
                // Only received rows are hooked to OpenChat; sent rows get no handler.
                item.Chat += OpenChat;
                InvitationsReceivedList.Add(item);
            }

            InvitationsSentList.Clear();
            InvitationsSentList.AddRange((requestedGuns ?? new List<Gun>()).Select(gun => new PendingInvitationItemViewModel(gun)));

            RaisePropertyChanged(() => HasReceivedInvitations);
            RaisePropertyChanged(() => HasSentInvitations);
        }

        private async Task DeleteSentInvitationAsync(PendingInvitationItemViewModel item)
        {
            try
            {
                AnalyticsService.TrackEvent("PendingInvitations", new Dictionary<string, string> { { "Data", "Deletes a sent gun invite" } });
                // On success the row is removed and the flag raised. A false answer or an
                // exception falls through to the single alert below.
                if (await _gunService.RemoveGunAsync(item.Sender.Id))
                {
                    InvitationsSentList.Remove(item);
                    RaisePropertyChanged(() => HasSentInvitations);
                    return;
                }
            }
            catch (Exception e)
            {
                AnalyticsService.TrackError(e, new Dictionary<string, string> { { "PendingInvitations", "DeleteSentInvitationAsync Exception" } });
            }

            UserInteractionService.ShowAlert(ErrorResources.ServerErrorTitle, ErrorResources.ServerErrorMessage);
        }

        /// <summary>
        /// Opens a one-to-one chat with the gun whose invite was just accepted, ending this flow
        /// first as the alerts list does.
        /// </summary>
        private void OpenChat(object sender, GunInvitationEventArgs e)
        {
            // Set here and cleared only inside the channel callback, on the main thread, just
            // before navigating.
            IsBusy = true;
            var gun = e.PendingInvite.Sender;
            // The chat has two members: the current user and the sender of the accepted invite.
            var chatMembers = new List<string> { _authenticationService.UserDetails.UserId, gun.Id };
            _chatService.CreateChatChannel(chatMembers, channel =>
            {
                InvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    ChangePresentation(new FinishCurrentFlowPresentationHint());
                    NavigationService.Navigate<Guns.ChatViewModel, Guns.ChatViewModel.Parameters>(new Guns.ChatViewModel.Parameters
                    {
                        Gun = gun,
                        ChatChannel = channel
                    });
                });
            });
        }
    }
}
