using SQLite;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A gallery image serialised as JSON, keyed by its image id.
    /// </summary>
    public class ImageData
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string ImageJson { get; set; }
    }
}
