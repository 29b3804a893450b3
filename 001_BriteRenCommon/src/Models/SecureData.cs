using SQLite;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// Encrypted payload stored under Id.
    /// </summary>
    public class SecureData
    {
        [PrimaryKey]
        public string Id { get; set; }

        public byte[] Data { get; set; }
    }
}
