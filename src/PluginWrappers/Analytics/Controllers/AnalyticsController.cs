/*
 * Forwards analytics calls to static methods of the AnalyticsSdk library, covering setup, event
 * logging with optional parameters, session pause state, and shutdown on Dispose. The message-only
 * Log passes null parameters.
 */
using System.Collections.Generic;
using AnalyticsSdk;
using PluginWrappers.Analytics.Interface;

namespace PluginWrappers.Analytics.Controllers
{
    public class AnalyticsController : IAnalytics
    {
        public void Initialize()
        {
            AnalyticsStandIn.Initialize();
        }

        public void Log(string message)
        {
            AnalyticsStandIn.LogEvent(message, null);
        }

        public void Log(string message, Dictionary<string, object> parameters)
        {
            AnalyticsStandIn.LogEvent(message, parameters);
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            AnalyticsStandIn.SetSessionPaused(pauseStatus);
        }

        public void Dispose()
        {
            AnalyticsStandIn.Shutdown();
        }
    }
}
