using System;
using System.Collections.Generic;
using BriteRen.Common.Helpers;
using Newtonsoft.Json;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A shoot photo. Until it is uploaded its Url is a path on the device (LocalImage).
    /// </summary>
    public class Image
    {
        public string Id { get; set; }
        public string Url { get; set; }
        public string ImageOwner { get; }
        public ICollection<ImageState> ImageStates { get; }
        public string UploadedBy { get; }
        public string EventId { get; set; }

        public bool LocalImage => !string.IsNullOrWhiteSpace(Url) && !Url.StartsWith("http", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The image's id on the image host, taken from the Url.
        /// </summary>
        public string CloudinaryId => string.IsNullOrWhiteSpace(Url) ? null : StringHelper.GetImageIdFromUrl(Url);

        /// <summary>
        /// The last segment of the Url, without any query.
        /// </summary>
        public string FileName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Url)) return null;
                var path = Url.Split('?')[0].TrimEnd('/', '\\');
                return path.Substring(Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\')) + 1);
            }
        }

        public Image(string id, string url, string imageOwner, List<ImageState> imageStates, string uploadedBy)
            : this(id, url, imageOwner, imageStates, uploadedBy, null)
        {
        }

        [JsonConstructor]
        public Image(string id, string url, string imageOwner, List<ImageState> imageStates, string uploadedBy,
            string eventId)
        {
            Id = id;
            Url = url;
            ImageOwner = imageOwner;
            ImageStates = imageStates;
            UploadedBy = uploadedBy;
            EventId = eventId;
        }
    }
}
