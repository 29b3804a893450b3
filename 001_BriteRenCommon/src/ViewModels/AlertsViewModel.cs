/*
 * Shows notifications as alert rows, taken either from navigation parameters or from a reload
 * through the notification service. Each notification type is mapped to one row kind. Gun invite
 * rows raise accept, decline and chat events that are wired up here. A tap is dispatched by row
 * kind. A shoot alert refetches the shoot and opens it only if the user's current status allows
 * it. A syndicate invite opens that syndicate's group chat. Accepting or declining any gun invite
 * is reported back to the caller through the close result.
 */
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Presenters;
using BriteRen.Common.Resources;
using BriteRen.Common.Services;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BriteRen.Common.ViewModels
{
    public class AlertsViewModel : BaseListViewModel<Alerts.AlertItemViewModel, AlertsViewModel.Parameters>
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly INotificationService _notificationService;
        private readonly IGunService _gunService;
        private readonly IChatService _chatService;
        private readonly IShootService _shootService;
        /// <summary>
        /// Becomes true once any gun invite is accepted or declined, and is returned as the close
        /// result.
        /// </summary>
        private bool _publishChanges;
        public IMvxAsyncCommand ReloadAlertsCommand
        {
            get
            {
                // A new command is created on every read of this property.
                return new MvxAsyncCommand(ReloadAlerts);
            }
        }

        public bool IsListEmpty
        {
            get { return Items.IsNullOrEmpty(); }
        }

        /// <summary>
        /// These options size avatars to 45x45 rounded, and are passed to notification rows and gun
        /// invite rows.
        /// </summary>
        public CloudinaryOptions CloudinaryOptions { get; } = new CloudinaryOptions
        {
            Rounded = true,
            Height = 45,
            Width = 45
        };

        /// <summary>
        /// These options are 22x22 rounded, used for syndicate invite rows and for the syndicate
        /// image of a shoot opened from an alert.
        /// </summary>
        public CloudinaryOptions SyndicateOptions { get; } = new CloudinaryOptions
        {
            Height = 22,
            Width = 22,
            Rounded = true
        };

        /// <summary>
        /// These options are 45x45 with a corner radius of 6, used for location cover images in
        /// notification rows.
        /// </summary>
        public CloudinaryOptions LocationCoverImageOptions { get; } = new CloudinaryOptions
        {
            Height = 45,
            Width = 45,
            CornerRadius = 6
        };

        public AlertsViewModel(IGunService gunService, IAuthenticationService authenticationService, INotificationService notificationService,IChatService chatService,  IShootService shootService, IMvxNavigationService navigationService, IUserInteractionService userInteractionService, IPushNotificationService pushNotificationService, IPlatformService platformService, IAnalyticsService analyticsService) : base(navigationService, userInteractionService, pushNotificationService, platformService, analyticsService)
        {
            _authenticationService = authenticationService;
            _notificationService = notificationService;
            _gunService = gunService;
            _chatService = chatService;
            _shootService = shootService;
        }

        public override void Prepare(AlertsViewModel.Parameters parameter)
        {
            // With no parameter or a null Alerts list, Items stays the empty collection created by
            // the base constructor.
            if (parameter?.Alerts != null)
            {
                BuildItems(parameter.Alerts);
            }
        }

        protected async override Task OnItemClickAsync(Alerts.AlertItemViewModel item)
        {
            // Rows of any other kind, such as gun invites, do nothing on tap; they act through
            // their own events.
            if (item is Alerts.NotificationAlertItemViewModel notificationItem)
            {
                await HandleShootItemClicked(notificationItem);
            }
            else if (item is Alerts.SyndicateInviteItemViewModel syndicateInviteItem)
            {
                IsBusy = true;
                var syndicate = syndicateInviteItem.Notification.Syndicate;
                // GetChannel reports back through a callback, so this method returns before the
                // lookup ends. On success it closes this screen, then opens the chat with the
                // channel and syndicate.
                SendBird.GroupChannel.GetChannel(syndicate.ChatUrl, (channel, e) =>
                {
                    if (e == null)
                    {
                        IsBusy = false;
                        NavigationService.Close(this);
                        NavigationService.Navigate<Guns.ChatViewModel, Guns.ChatViewModel.Parameters>(
                            new Guns.ChatViewModel.Parameters
                            {
                                ChatChannel = channel,
                                SelectedSyndicate = syndicate
                            });
                    }
                });
            }
        }
        public override Task OnCloseAsync()
        {
            // The caller receives _publishChanges, so it can tell whether any invite was answered.
            return NavigationService.Close(this, _publishChanges);
        }
        private async Task ReloadAlerts()
        {
            try
            {
                // On any failure the existing rows stay as they are.
                BuildItems(await _notificationService.GetNotificationsAsync());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each notification gives at most one row, because the type checks do not overlap. Types
        /// outside the six checked here are dropped, and order is kept. For example, ShootInvite,
        /// SyndicateInvite, GunInvite becomes a notification row, a syndicate row and a gun invite
        /// row, in that order.
        /// </summary>
        private void BuildItems(List<Notification> alerts)
        {
            var items = new MvxObservableCollection<Alerts.AlertItemViewModel>();
            foreach (var notification in alerts)
            {
                if (notification.NotificationType == AlertType.InviteAccepted || notification.NotificationType == AlertType.InviteDeclined || notification.NotificationType == AlertType.ShootCancelled || notification.NotificationType == AlertType.ShootInvite)
                {
                    items.Add(new Alerts.NotificationAlertItemViewModel(notification, CloudinaryOptions, LocationCoverImageOptions));
                }
                if (notification.NotificationType == AlertType.GunInvite)
                {
                    var gunInvite = new Alerts.GunInviteItemViewModel(notification, CloudinaryOptions, _gunService);
                    // Both accept and decline only set the flag; the change itself is left to the
                    // gun invite row and the gun service.
                    gunInvite.Accept += (sender, e) => _publishChanges = true;
                    gunInvite.Decline += (sender, e) => _publishChanges = true;
                    gunInvite.Chat += OpenChat;
                    items.Add(gunInvite);
                }
                if (notification.NotificationType == AlertType.SyndicateInvite)
                {
                    items.Add(new Alerts.SyndicateInviteItemViewModel(notification, SyndicateOptions));
                }

            }
            // The whole collection is replaced; the base setter also raises ItemsCount and
            // ShowNoDataMessage.
            Items = items;
            RaisePropertyChanged(() => Items);
        }
        /// <summary>
        /// A cancelled shoot wins over everything else. An organiser is Host, and any other gun
        /// gets its own status. If the current user is not among the guns, the result is also Host.
        /// </summary>
        private ShootInvitationStatus GetUserStatusForEvent(Shoot shoot)
        {
            var user = shoot.Guns?.FirstOrDefault(item => item.Id == _authenticationService.UserDetails.UserId);
            if (shoot.Status == ShootStatus.Cancelled)
            {
                return ShootInvitationStatus.Cancelled;
            }
            if (user?.Organiser == true)
            {
                return ShootInvitationStatus.Host;
            }
            return user?.Status ?? ShootInvitationStatus.Host;
        }
        /// <summary>
        /// Creates a two-member channel between the current user and the invite's sender. The
        /// callback is moved to the main thread, which ends the current flow before opening the
        /// chat.
        /// </summary>
        private void OpenChat(object sender, GunInvitationEventArgs e)
        {
            IsBusy = true;
            var userGun = e.GunInvite.Notification.Sender;
            var chatMembers = new List<string>() { _authenticationService.UserDetails.UserId, userGun.Id };
            _chatService.CreateChatChannel(chatMembers, channel =>
            {
                InvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    ChangePresentation(new FinishCurrentFlowPresentationHint());
                    NavigationService.Navigate<Guns.ChatViewModel, Guns.ChatViewModel.Parameters>(new Guns.ChatViewModel.Parameters
                    {
                        Gun = userGun,
                        ChatChannel = channel
                    });
                });
            });
        }
        /// <summary>
        /// The shoot is fetched again by id, and status is worked out from this fresh copy; the
        /// date checks still use the notification's copy. The shoot opens when it is not cancelled
        /// and the user is Host or Accepted, or passes one of the two date checks. For example, a
        /// Declined user fails every branch and gets the alert. Exceptions are swallowed, and the
        /// finally block always clears IsBusy.
        /// </summary>
        private async Task HandleShootItemClicked(Alerts.NotificationAlertItemViewModel notificationItem)
        {
            try
            {
                var shoot = notificationItem.Notification.ShootEvent;
                IsBusy = true;
                var updatedShootEvent = await _shootService.GetShootFromIdAsync(shoot.Id);
                if (updatedShootEvent != null)
                {
                    var status = _shootService.GetUserStatusForEvent(updatedShootEvent);

                    var eventAfterDateBefore = shoot.Date.DateBefore(DateTime.Now) && status != ShootInvitationStatus.Host && status != ShootInvitationStatus.Declined;
                    var dateForCheckInAfterDate = shoot.Date.DateAfter(DateTime.Now) && status == ShootInvitationStatus.Invited;
                    if (updatedShootEvent.Status != ShootStatus.Cancelled)
                    {
                        if (status == ShootInvitationStatus.Host || status == ShootInvitationStatus.Accepted || eventAfterDateBefore || dateForCheckInAfterDate)
                        {
                            await NavigationService.Close(this);
                            await NavigationService.Navigate<UpcomingShootViewModel, UpcomingShootViewModel.Parameters>(new UpcomingShootViewModel.Parameters
                            {
                                SelectedItemViewModel = new ShootEventItemViewModel(updatedShootEvent, new CloudinaryOptions(), SyndicateOptions, status, false, true)
                            });
                            return;
                        }
                    }

                }
                // This is reached when the shoot is not found, is cancelled, or the status does
                // not qualify. Dismissing the alert removes this row.
                UserInteractionService.ShowAlert(MessageResources.UnableToOpenNotification, string.Empty, () => Items.Remove(notificationItem));
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
        public class Parameters
        {
            public List<Notification> Alerts { get; set; }
        }
    }
}
