using SQLite;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A shoot serialised as JSON, kept for offline use.
    /// </summary>
    public class EventData
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string JsonData { get; set; }
    }
}
