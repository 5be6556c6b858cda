// Stand-in for Unity Analytics (UnityEngine.Analytics): events are kept in a list and printed, nothing is sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
    public class AnalyticsEvent
    {
        public string name;
        public IDictionary<string, object> data;

        public override string ToString() =>
            name + (data == null || data.Count == 0 ? "" : " {" + string.Join(", ", data.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}");
    }

    public static class Analytics
    {
        public static readonly List<AnalyticsEvent> events = new List<AnalyticsEvent>();

        /// <summary>
        /// Returns nothing here, while Unity's CustomEvent returns an AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            var e = new AnalyticsEvent { name = customEventName, data = eventData == null ? null : new Dictionary<string, object>(eventData) };
            events.Add(e);
            Console.WriteLine("analytics: " + e);
        }

        // Recorded as an event named "Transaction".
        public static void Transaction(string productId, decimal amount, string currency) =>
            CustomEvent("Transaction", new Dictionary<string, object> { { "productId", productId }, { "amount", amount }, { "currency", currency } });
    }
}
