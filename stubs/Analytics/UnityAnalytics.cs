// Stand-in for UnityEngine.Cloud.Analytics (an analytics service that is not rebuilt): events are written as notes, never sent.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class UnityAnalytics
    {
        public static AnalyticsResult StartSDK(string appId)
        {
            EngineHost.Note("analytics: started " + appId);
            return AnalyticsResult.Ok;
        }

        // Notes "analytics: NAME {key=value, ...}" with the data in its order.
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            List<string> pairs = new List<string>();
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                    pairs.Add(pair.Key + "=" + pair.Value);
            }
            EngineHost.Note("analytics: " + customEventName + " {" + string.Join(", ", pairs) + "}");
            return AnalyticsResult.Ok;
        }
    }
}
