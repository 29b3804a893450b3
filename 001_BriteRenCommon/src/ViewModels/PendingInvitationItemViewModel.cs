/*
 * Backs one row for a gun invitation. The first constructor takes an invite notification and
 * services and shows accept and decline buttons. The second takes only a gun for display, without
 * buttons or services. Accept or decline calls the gun service, then raises an event for the
 * owning list and changes the row: accepting shows a chat button, declining shows a banner and
 * rewrites the caption. The chat command only raises the Chat event.
 */
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Enum;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Messages;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.ViewModels.Guns;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.ViewModels
{
    public class PendingInvitationItemViewModel : BaseItemViewModel
    {
        private readonly IGunService _gunService;
        private readonly IAnalyticsService _analyticsService;

        private Notification _invite;
        public Notification Invite
        {
            get => _invite;
            set
            {
                SetProperty(ref _invite, value);
                // Keeps Sender in step with the invite, so replacing the invite also replaces the
                // sender shown.
                Sender = Invite.Sender;
            }
        }

        private bool _showAcceptDeclineButton;
        public bool ShowAcceptDeclineButton
        {
            get => _showAcceptDeclineButton;
            set => SetProperty(ref _showAcceptDeclineButton, value);
        }

        private bool _showChatButton;
        public bool ShowChatButton
        {
            get => _showChatButton;
            set => SetProperty(ref _showChatButton, value);
        }

        private bool _showDeclineBanner;
        public bool ShowDeclineBanner
        {
            get => _showDeclineBanner;
            set => SetProperty(ref _showDeclineBanner, value);
        }

        private bool _loading;
        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        /// <summary>
        /// Each read creates a new command; both commands go through ChangeInviteStatus.
        /// </summary>
        public IMvxAsyncCommand AcceptInviteCommand => new MvxAsyncCommand(() => ChangeInviteStatus(true));
        public IMvxAsyncCommand DeclineCommand => new MvxAsyncCommand(() => ChangeInviteStatus(false));
        public IMvxCommand ChatCommand => new MvxCommand(OpenChat);

        /// <summary>
        /// Each event passes this item in its arguments so the owner can tell which row acted.
        /// Accept and Decline fire only after the service call returns without throwing.
        /// </summary>
        public event EventHandler<GunInvitationEventArgs> Accept;
        public event EventHandler<GunInvitationEventArgs> Decline;
        public event EventHandler<GunInvitationEventArgs> Chat;

        private Gun _sender;
        public Gun Sender
        {
            get => _sender;
            set => SetProperty(ref _sender, value);
        }

        public PendingInvitationItemViewModel(
            Notification invite,
            IGunService gunService,
            IAnalyticsService analyticsService)
        {
            _gunService = gunService;

            // The invite is assigned first so that Sender is set through its setter and Caption
            // can read the sender's gun name.
            Invite = invite;
            Caption = Invite.Sender.GunName;
            ShowAcceptDeclineButton = true;
            _analyticsService = analyticsService;
        }

        /// <summary>
        /// Display-only rows get no gun or analytics service, so both stay null and the accept and
        /// decline buttons are hidden.
        /// </summary>
        public PendingInvitationItemViewModel(Gun gun)
        {
            Caption = gun.GunName;
            Sender = gun;
            ShowAcceptDeclineButton = false;
        }

        private async Task ChangeInviteStatus(bool accept)
        {
            try
            {
                // The buttons are hidden before the call so that no second request can be sent.
                // They are never shown again, even when the call fails.
                ShowAcceptDeclineButton = false;
                Loading = true;

                if (accept)
                {
                    await AcceptInvite();
                }
                else
                {
                    await DeclineInvite();
                }
            }
            catch (RetrieveTokenException ex)
            {
                throw ex;
            }
            catch (GunServiceException)
            {
                return;
            }
            finally
            {
                Loading = false;
            }
        }

        #region Private Methods
        private async Task AcceptInvite()
        {
            // Tracked before the service call, so the event is recorded even when accepting fails.
            _analyticsService.TrackEvent("PendingInvitationItem", new Dictionary<string, string>
            {
                {"Data", "Accepts gun invite" }
            });

            await _gunService.AcceptGunInviteAsync(Invite.Id, Invite.Sender.Id);
            Accept?.Invoke(this, new GunInvitationEventArgs(this));
            ShowChatButton = true;
        }

        private async Task DeclineInvite()
        {
            _analyticsService.TrackEvent("PendingInvitationItem", new Dictionary<string, string>
            {
                {"Data", "Declines gun invite" }
            });

            // The decline event, the banner and the new caption all follow only a successful
            // reject call.
            await _gunService.RejectGunInviteAsync(Invite.Id, Invite.Sender.Id);
            Decline?.Invoke(this, new GunInvitationEventArgs(this));
            ShowDeclineBanner = true;
            // The caption becomes the declined prefix plus the sender's first name, replacing the
            // gun name set in the constructor.
            Caption = $"{StringResources.DeclinedInviteFrom} {_invite.Sender.FirstName}";
        }

        private void OpenChat()
        {
            Chat?.Invoke(this, new GunInvitationEventArgs(this));
        }
        #endregion
    }
}
