/*
 * Opens the device's map app on a labelled pin; for example, Park at 51.5, -0.12 becomes
 * geo:0,0?q=51.5,-0.12 (Park), launched from the current activity.
 */
using Android.Content;
using Android.Net;
using Plugin.CurrentActivity;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Droid.Services
{
    public class MapService : IMapService
    {
        public void OpenNativeMap(string locationName, double latitude, double longitude)
        {
            var uri = Uri.Parse($"geo:0,0?q={latitude},{longitude} ({locationName})");
            var mapIntent = new Intent(Intent.ActionView, uri);
            CrossCurrentActivity.Current.Activity.StartActivity(mapIntent);
        }
    }
}
