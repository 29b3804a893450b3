/*
 * Base item for one alert row: it holds the Notification, copies its Message into a separately
 * settable Message, and reads CustomMessage straight from the notification.
 */
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels.Alerts
{
    public class AlertItemViewModel : BaseItemViewModel
    {
        private Notification _notification;
        public virtual Notification Notification
        {
            get => _notification;
            set
            {
                SetProperty(ref _notification, value);
                // Message is a copy so subclasses can replace the shown text without touching the
                // notification; the copy dereferences Notification, so a null notification is not
                // accepted.
                Message = Notification.Message;
                RaisePropertyChanged(() => CustomMessage);
                RaisePropertyChanged(() => HasCustomMessage);
            }
        }

        private string _message;
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        public string CustomMessage => Notification.CustomMessage;
        public bool HasCustomMessage => !string.IsNullOrWhiteSpace(CustomMessage);

        public AlertItemViewModel(Notification notification)
        {
            Notification = notification;
        }
    }
}
