// Stand-in for an analytics SDK's sent event record (not a real analytics service).
using System.Collections.Generic;

namespace AnalyticsSdk
{
    public class AnalyticsEvent
    {
        public AnalyticsEvent(string name, IDictionary<string, object> parameters)
        {
            Name = name;
            Parameters = parameters ?? new Dictionary<string, object>();
        }

        public string Name { get; }
        public IDictionary<string, object> Parameters { get; }
    }
}
