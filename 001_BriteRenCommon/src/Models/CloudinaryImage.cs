namespace BriteRen.Common.Models
{
    /// <summary>
    /// The image host's answer to an upload.
    /// </summary>
    public class CloudinaryImage
    {
        public string Url { get; }
        public string PublicID { get; }
        public int Bytes { get; }

        public CloudinaryImage(string url, string publicID, int bytes)
        {
            Url = url;
            PublicID = publicID;
            Bytes = bytes;
        }
    }
}
