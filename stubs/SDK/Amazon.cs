// Stand-in for the AWS Mobile SDK's Cognito credentials and Mobile Analytics. Nothing leaves the
// machine: recorded events are kept in memory (MobileAnalyticsManager.RecordedEvents) and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Amazon
{
    public class RegionEndpoint
    {
        public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
        private RegionEndpoint(string systemName) { SystemName = systemName; }
        public string SystemName { get; private set; }
    }
}

namespace Amazon.CognitoIdentity
{
    public class CognitoAWSCredentials
    {
        /// <summary>
        /// The region argument is ignored in this stub, whereas the SDK's credentials use it to
        /// reach Cognito.
        /// </summary>
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) { IdentityPoolId = identityPoolId; }
        public string IdentityPoolId { get; private set; }
    }
}

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
    public class CustomEvent
    {
        public CustomEvent(string eventType) { EventType = eventType; }
        public string EventType { get; private set; }
        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();
        public Dictionary<string, double> Metrics { get; } = new Dictionary<string, double>();
        public void AddAttribute(string attributeName, string attributeValue) { Attributes[attributeName] = attributeValue; }
        public void AddMetric(string metricName, double metricValue) { Metrics[metricName] = metricValue; }
        public override string ToString() { return "CustomEvent " + EventType + " " + string.Join(", ", Attributes) + " " + string.Join(", ", Metrics); }
    }

    public class MonetizationEvent
    {
        public double Quantity { get; set; }
        public double ItemPrice { get; set; }
        public string ProductId { get; set; }
        public string ItemPriceFormatted { get; set; }
        public string Store { get; set; }
        public string TransactionId { get; set; }
        public string Currency { get; set; }
        public override string ToString() { return "MonetizationEvent " + ProductId + " x" + Quantity + " " + ItemPriceFormatted + " " + Currency + " (" + Store + ", " + TransactionId + ")"; }
    }

    public class MobileAnalyticsManager
    {
        private static readonly Dictionary<string, MobileAnalyticsManager> s_Instances = new Dictionary<string, MobileAnalyticsManager>();
        private static readonly List<object> s_Events = new List<object>();

        /// <summary>Every event recorded, oldest first (CustomEvent or MonetizationEvent).</summary>
        public static IReadOnlyList<object> RecordedEvents { get { return s_Events; } }

        /// <summary>
        /// Credentials and region are ignored here and instances are keyed by appId alone, whereas
        /// the SDK uses them to submit the recorded events.
        /// </summary>
        public static MobileAnalyticsManager GetOrCreateInstance(CognitoIdentity.CognitoAWSCredentials credentials, RegionEndpoint regionEndpoint, string appId)
        {
            if (!s_Instances.TryGetValue(appId, out MobileAnalyticsManager m)) s_Instances[appId] = m = new MobileAnalyticsManager();
            return m;
        }

        public bool SessionActive { get; private set; } = true;
        public void PauseSession() { SessionActive = false; }
        public void ResumeSession() { SessionActive = true; }

        public void RecordEvent(CustomEvent customEvent) { Record(customEvent); }
        public void RecordEvent(MonetizationEvent monetizationEvent) { Record(monetizationEvent); }
        private static void Record(object e)
        {
            s_Events.Add(e);
            Debug.Log("MobileAnalytics stand-in: " + e);
        }
    }
}
