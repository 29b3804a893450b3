// Stand-in for Xam.Plugin.Geolocator's CrossGeolocator, IGeolocator and Position: a device with a last known fix.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new GeolocatorImplementation();
    }

    internal class GeolocatorImplementation : IGeolocator
    {
        // Used when BRITEREN_POSITION ("latitude,longitude", invariant culture) is not set: Oxford, UK.
        private const double DefaultLatitude = 51.7520;
        private const double DefaultLongitude = -1.2577;

        /// <summary>
        /// Fixed true, where the plugin reports whether the device's location services are on.
        /// </summary>
        public bool IsGeolocationEnabled => true;

        public Task<Position> GetLastKnownLocationAsync()
        {
            var latitude = DefaultLatitude;
            var longitude = DefaultLongitude;
            // Never null here, where the plugin returns null when the device has no known fix.
            var parts = (Environment.GetEnvironmentVariable("BRITEREN_POSITION") ?? string.Empty).Split(',');
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lon))
            {
                latitude = lat;
                longitude = lon;
            }

            return Task.FromResult(new Position(latitude, longitude));
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public interface IGeolocator
    {
        bool IsGeolocationEnabled { get; }

        Task<Position> GetLastKnownLocationAsync();
    }

    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
