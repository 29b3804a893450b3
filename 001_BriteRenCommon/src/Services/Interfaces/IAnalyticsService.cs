/*
 * Analytics contract with an on/off switch that is read and written asynchronously, a synchronous
 * setup call, and error and event tracking that take optional string-to-string property maps.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IAnalyticsService
    {
        Task<bool> IsEnabledAsync();

        void InitializeAnalytics();

        Task SetEnabledAsync(bool enabled);

        void TrackError(Exception exception, Dictionary<string, string> properties = null);

        void TrackEvent(string eventName, Dictionary<string, string> properties = null);
    }
}
