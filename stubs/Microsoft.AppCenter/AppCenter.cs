// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes: keeps the analytics events it is given in memory for a host or test to read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        /// <summary>There is no service to connect to here.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        private static readonly object Gate = new object();
        private static readonly List<KeyValuePair<string, IDictionary<string, string>>> Events = new List<KeyValuePair<string, IDictionary<string, string>>>();
        private static bool _enabled = true;

        /// <summary>Events tracked while enabled: name and properties (null when none were given).</summary>
        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> TrackedEvents
        {
            get
            {
                lock (Gate)
                {
                    return Events.ToList();
                }
            }
        }

        public static Task<bool> IsEnabledAsync()
        {
            lock (Gate)
            {
                return Task.FromResult(_enabled);
            }
        }

        public static Task SetEnabledAsync(bool enabled)
        {
            lock (Gate)
            {
                _enabled = enabled;
            }
            return Task.CompletedTask;
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (Gate)
            {
                if (_enabled)
                {
                    Events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties == null ? null : new Dictionary<string, string>(properties)));
                }
            }
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        /// <summary>There is no service to send to here.</summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
        }
    }
}
