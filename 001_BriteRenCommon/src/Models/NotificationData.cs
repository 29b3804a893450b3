using SQLite;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A user's seen notifications, one row per id.
    /// </summary>
    public class NotificationData
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string SeenNotificationsList { get; set; }
    }
}
