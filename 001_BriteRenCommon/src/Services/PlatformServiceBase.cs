/*
 * Base for per-platform services: it stores the app, pictures and movies directories passed by the
 * subclass, creates them on construction, and leaves device type, version, browser and store
 * actions to subclasses.
 */
using System.IO;
using BriteRen.Common.Enum;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.Services
{
    public abstract class PlatformServiceBase : IPlatformService
    {
        public string AppDirectory { get; }
        public string PicturesDirectory { get; }
        public string MoviesDirectory { get; }

        public PlatformServiceBase(string appDirectory, string picturesDirectory, string moviesDirectory)
        {
            AppDirectory = appDirectory;
            PicturesDirectory = picturesDirectory;
            MoviesDirectory = moviesDirectory;

            // CreateDirectory leaves existing folders as they are, so the three folders exist
            // before any subclass constructor body runs.
            Directory.CreateDirectory(AppDirectory);
            Directory.CreateDirectory(PicturesDirectory);
            Directory.CreateDirectory(MoviesDirectory);
        }

        public abstract DeviceType DeviceOS();
        public abstract string GetVersionNumber();
        public abstract void OpenUrlInBrowser(string url);
        public abstract void OpenPhoneStore();

        public virtual bool IsPhysicalDevice() => true;

        /// <summary>
        /// A blank name gives an empty string; otherwise the name is joined under
        /// PicturesDirectory, so "a.jpg" becomes PicturesDirectory/a.jpg.
        /// </summary>
        public string GetMediaPathFromMedia(string mediaName)
        {
            if (string.IsNullOrWhiteSpace(mediaName))
            {
                return string.Empty;
            }

            return Path.Combine(PicturesDirectory, mediaName);
        }
    }
}
