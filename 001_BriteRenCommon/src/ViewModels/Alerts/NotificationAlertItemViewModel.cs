/*
 * Alert row for a shoot notification. It shows a subtitle built from the invite location and shoot
 * date, the location's cover image and the sender's avatar. A badge or checkmark is chosen from
 * the alert type. Every derived property reads Notification, so the override raises all of them
 * when the notification changes.
 */
using BriteRen.Common.Enum;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels.Alerts
{
    public class NotificationAlertItemViewModel : AlertItemViewModel
    {
        private readonly CloudinaryOptions _roundOptions;
        private readonly CloudinaryOptions _coverImageOptions;
        public override Notification Notification
        {
            get => base.Notification;
            set
            {
                base.Notification = value;
                RaisePropertyChanged(() => Subtitle);
                RaisePropertyChanged(() => LocationImage);
                RaisePropertyChanged(() => SenderImage);
                RaisePropertyChanged(() => ShowBadge);
                RaisePropertyChanged(() => ShowCheckmark);
                RaisePropertyChanged(() => HasSender);
            }
        }

        /// <summary>
        /// Dereferences InviteLocation and ShootEvent directly, whereas LocationImage accepts a
        /// missing location.
        /// </summary>
        public string Subtitle => $"{Notification.InviteLocation.Title} - {Notification.ShootEvent.Date.ToFullDateString()}";

        public string LocationImage => CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(Notification.InviteLocation?.CoverImage, "res:empty.png", _coverImageOptions);

        /// <summary>
        /// Reads Sender.Avatar without a null check; HasSender lets bindings know whether a sender
        /// exists.
        /// </summary>
        public string SenderImage => CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(Notification.Sender.Avatar, "res:empty_profile.png", _roundOptions);

        public bool HasSender => Notification.Sender != null;

        public bool ShowBadge => Notification.NotificationType == AlertType.InviteAccepted || Notification.NotificationType == AlertType.InviteDeclined;

        /// <summary>
        /// An accepted invite shows both the badge and the checkmark, a declined one shows only the
        /// badge, and any other type shows neither.
        /// </summary>
        public bool ShowCheckmark => Notification.NotificationType == AlertType.InviteAccepted;

        public NotificationAlertItemViewModel(Notification notification, CloudinaryOptions roundOptions, CloudinaryOptions coverImageOptions) : base(notification)
        {
            _roundOptions = roundOptions;
            _coverImageOptions = coverImageOptions;
        }
    }
}
