using MvvmCross.Platform;
using BriteRen.Common.Services;

namespace BriteRen.Common.Helpers
{
    public static class ImageViewerHelpers
    {
        /// <summary>
        /// Opens the image full screen in the platform's viewer (its browser); the title has no
        /// place there.
        /// </summary>
        public static void DisplayFullscreenImage(string imageUrl, string title)
        {
            if (Mvx.TryResolve<IPlatformService>(out var platformService))
            {
                platformService.OpenUrlInBrowser(imageUrl);
            }
        }
    }
}
