/*
 * Platform-specific details and actions: app and media directories, OS, version number,
 * physical-device check, and opening a URL or the phone's store.
 */
using BriteRen.Common.Enum;

namespace BriteRen.Common.Services
{
    public interface IPlatformService
    {
        string AppDirectory { get; }
        string PicturesDirectory { get; }
        string MoviesDirectory { get; }
        DeviceType DeviceOS();
        string GetVersionNumber();
        bool IsPhysicalDevice();
        void OpenUrlInBrowser(string url);
        string GetMediaPathFromMedia(string mediaName);
        void OpenPhoneStore();
    }
}
