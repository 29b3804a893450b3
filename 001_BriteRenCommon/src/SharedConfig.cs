/*
 * Holds app-wide settings behind a lazily created singleton and picks each environment-dependent
 * value from resource strings by one private flag. The base URL, SendBird app ID and App Center
 * IDs all read that flag, so they always agree on demo versus dev.
 */
using Plugin.Geolocator.Abstractions;
using BriteRen.Common.Enum;
using BriteRen.Common.Resources;

namespace BriteRen.Common
{
    public class SharedConfig
    {
        protected static SharedConfig _instance;
        public static SharedConfig Instance
        {
            get{
                // Created on the first read of Instance and reused after that.
                return _instance ?? (_instance = new SharedConfig());
            }

        }

        /// <summary>
        /// Starts as true, and no shown member changes it, so the demo values are the ones
        /// returned.
        /// </summary>
        private bool _demo = true;

        /// <summary>
        /// Static, unlike the other members, so it is read and written without going through
        /// Instance.
        /// </summary>
        public static bool IsOpenedWithPush { get; set; }

        public string BaseUrl
        {
            get
            {
                return _demo ? ServicesResources.DemoBaseUrl : ServicesResources.DevBaseUrl;
            }
        }

        public string SendBirdAppID
        {
            get
            {
                return _demo ? SendBirdResources.AppIDDemo : SendBirdResources.AppIDDev;
            }
        }

        public string GetAppCenterId(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Android:
                    return _demo ? AppCenterResources.AndroidDemoAppCenterId : AppCenterResources.AndroidDevAppCenterId;
                // Any device type other than Android, including values added later, gets the iOS
                // IDs.
                default:
                    return _demo ? AppCenterResources.iOSDemoAppCenterId : AppCenterResources.iOSDevAppCenterId;
            }
        }

        public Position DefaultCoordinates
        {
            get
            {
                // Builds a new Position on each read from fixed coordinates, given as latitude
                // first and then longitude.
                return new Position(51.5287718, -0.2416806);
            }
        }

        public bool IsDemo
        {
            get { return _demo; }
        }
    }
}
