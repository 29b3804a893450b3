/*
 * Opens the platform map at a named latitude and longitude.
 */
namespace BriteRen.Common.Services.Interfaces
{
    public interface IMapService
    {
        void OpenNativeMap(string locationName, double latitude, double longitude);
    }
}
