// Stand-in for UnityEngine.Analytics.Analytics: custom events are kept in memory (nothing is sent).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> events =
            new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>
        /// Nothing is sent and nothing is returned, whereas Unity's CustomEvent returns an
        /// AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName,
                eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData)));
        }
    }
}
