/*
 * Wraps the App Center SDK. Start-up picks the App Center id for the current device OS from shared
 * configuration and starts the Analytics and Crashes modules. The remaining methods forward
 * directly to the SDK's static calls.
 */
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

namespace BriteRen.Common.Services
{
    public class AnalyticsService : IAnalyticsService
    {
        private readonly IPlatformService _platformService;

        public AnalyticsService(IPlatformService platformService)
        {
            _platformService = platformService;
        }

        public void InitializeAnalytics()
        {
            var appCenterId = SharedConfig.Instance.GetAppCenterId(_platformService.DeviceOS());

            // A blank id for the OS means App Center is never started on that platform.
            if (!string.IsNullOrWhiteSpace(appCenterId))
            {
                AppCenter.Start(appCenterId,
                    typeof(Analytics),
                    typeof(Crashes));
            }
        }

        public async Task<bool> IsEnabledAsync()
        {
            return await Analytics.IsEnabledAsync();
        }

        public async Task SetEnabledAsync(bool enabled)
        {
            await Analytics.SetEnabledAsync(enabled);
        }

        /// <summary>
        /// The optional property map is passed through unchanged, null included; errors go to
        /// Crashes and events go to Analytics.
        /// </summary>
        public void TrackError(Exception exception, Dictionary<string, string> properties = null)
        {
            Crashes.TrackError(exception, properties);
        }

        public void TrackEvent(string eventName, Dictionary<string, string> properties = null)
        {
            Analytics.TrackEvent(eventName, properties);
        }
    }
}
