namespace BriteRen.Common.Models
{
    /// <summary>
    /// Whether one gun has hidden an image.
    /// </summary>
    public class ImageState
    {
        public string GunId { get; }
        public bool Hidden { get; }

        public ImageState(string gunId, bool hidden)
        {
            GunId = gunId;
            Hidden = hidden;
        }
    }
}
