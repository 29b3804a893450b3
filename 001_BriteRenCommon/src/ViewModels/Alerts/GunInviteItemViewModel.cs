/*
 * Alert row for a gun invitation whose accept and decline commands call IGunService, then change
 * the row's buttons, message and banner to show the outcome. ChangeInviteStatus hides the buttons
 * and shows loading, runs AcceptInvite or DeclineInvite, and raises the matching event only after
 * the service call returns. The chat command only raises the Chat event for a handler to act on.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using RestClient.Standard;
using BriteRen.Common.Enum;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.ViewModels.Alerts
{
    public class GunInviteItemViewModel : AlertItemViewModel
    {
        private readonly CloudinaryOptions _cloudinaryOptions;
        private readonly IGunService _gunService;

        /// <summary>
        /// Accept and decline start visible; once either is tapped they are hidden, and nothing in
        /// this class shows them again.
        /// </summary>
        private bool _showAcceptDeclineButton = true;
        private bool _showChatButton;
        private bool _showDeclineBanner;
        private bool _loading;

        public override Notification Notification
        {
            get => base.Notification;
            set
            {
                base.Notification = value;
                // Raised here too because the avatar URL is built from Notification.Sender, which
                // must be non-null whenever SenderImage is read.
                RaisePropertyChanged(() => SenderImage);
            }
        }

        public bool ShowAcceptDeclineButton
        {
            get => _showAcceptDeclineButton;
            set => SetProperty(ref _showAcceptDeclineButton, value);
        }

        public bool ShowChatButton
        {
            get => _showChatButton;
            set => SetProperty(ref _showChatButton, value);
        }

        public bool ShowDeclineBanner
        {
            get => _showDeclineBanner;
            set => SetProperty(ref _showDeclineBanner, value);
        }

        public bool Loading
        {
            get => _loading;
            set => SetProperty(ref _loading, value);
        }

        public event EventHandler<GunInvitationEventArgs> Chat;
        public event EventHandler<GunInvitationEventArgs> Accept;
        public event EventHandler<GunInvitationEventArgs> Decline;

        public string SenderImage => CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(Notification.Sender.Avatar, "res:empty_profile.png", _cloudinaryOptions);

        /// <summary>
        /// Each read builds a new command bound to ChangeInviteStatus.
        /// </summary>
        public IMvxAsyncCommand AcceptCommand => new MvxAsyncCommand(() => ChangeInviteStatus(true));
        public IMvxAsyncCommand DeclineCommand => new MvxAsyncCommand(() => ChangeInviteStatus(false));

        public IMvxCommand ChatCommand => new MvxCommand(OpenChat);

        public GunInviteItemViewModel(Notification notification, CloudinaryOptions cloudinaryOptions,
            IGunService gunService) : base(notification)
        {
            _cloudinaryOptions = cloudinaryOptions;
            _gunService = gunService;
        }

        private async Task ChangeInviteStatus(bool accept)
        {
            try
            {
                // Hiding the buttons before the await keeps a second tap from sending another
                // request while the first one runs.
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
                // A token failure is passed on to the caller; a GunServiceException is absorbed,
                // which leaves the buttons hidden, the message unchanged and no event raised.
                throw ex;
            }
            catch (GunServiceException)
            {
            }
            finally
            {
                // Runs on success and on either failure, so the spinner does not stay on.
                Loading = false;
            }
        }

        private async Task AcceptInvite()
        {
            await _gunService.AcceptGunInviteAsync(Notification.Id, Notification.Sender.Id);
            // Raised only after the accept call completes without throwing, so handlers see a
            // confirmed acceptance.
            Accept?.Invoke(this, new GunInvitationEventArgs(this));
            ShowChatButton = true;
            // Once the invite is accepted, the sender's GunName replaces the original notification
            // message.
            Message = Notification.Sender.GunName;
        }

        private async Task DeclineInvite()
        {
            await _gunService.RejectGunInviteAsync(Notification.Id, Notification.Sender.Id);
            Decline?.Invoke(this, new GunInvitationEventArgs(this));
            ShowDeclineBanner = true;
            // The text is the DeclinedInviteFrom resource, a space, then the sender's first name.
            Message = $"{StringResources.DeclinedInviteFrom} {Notification.Sender.FirstName}";
        }

        private void OpenChat()
        {
            Chat?.Invoke(this, new GunInvitationEventArgs(this));
        }
    }
}
