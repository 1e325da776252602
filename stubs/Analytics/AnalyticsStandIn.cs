// Stand-in for an analytics SDK (not a real analytics service): logs each event and keeps it in a list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AnalyticsSdk
{
    public static class AnalyticsStandIn
    {
        private static readonly List<AnalyticsEvent> Events = new List<AnalyticsEvent>();

        public static bool IsInitialized { get; private set; }
        public static bool IsSessionPaused { get; private set; }
        public static IReadOnlyList<AnalyticsEvent> SentEvents => Events;

        public static void Initialize()
        {
            IsInitialized = true;
            IsSessionPaused = false;
        }

        public static void LogEvent(string name, IDictionary<string, object> parameters)
        {
            var sentEvent = new AnalyticsEvent(name, parameters == null ? null : new Dictionary<string, object>(parameters));
            Events.Add(sentEvent);

            var text = string.Join(", ", sentEvent.Parameters.Select(p => $"{p.Key}={p.Value}"));
            Debug.Log($"[Analytics] {name} {{{text}}}");
        }

        public static void SetSessionPaused(bool paused)
        {
            IsSessionPaused = paused;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        public static void ClearForTests()
        {
            Events.Clear();
        }
    }
}
