/*
 * Sends telemetry through one shared, lazily created instance. Setup must run first to build the
 * client from an instrumentation key; until then, every other method returns without doing
 * anything. User ids and properties set on the client's context go out with the events tracked
 * after them.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;

namespace WorkLog.Forms.Common
{
    public class ApplicationInsightsService
    {
        private static ApplicationInsightsService _instance;
        public static ApplicationInsightsService Instance 
        {
            get 
            {
                // The instance is created on the first read and then reused by every later caller.
                if (_instance == null)
                {
                    _instance = new ApplicationInsightsService();
                }
                return _instance;
            }
        }

        private TelemetryClient _telemetryClient;

        /// <summary>
        /// Calling Setup again replaces the client, so user ids and properties set on the previous
        /// client's context are dropped.
        /// </summary>
        public void Setup(string instrumentationKey)
        {
            var config = new TelemetryConfiguration(instrumentationKey);
            _telemetryClient = new TelemetryClient(config);
        }

        public void RegisterUserId(string userId)
        {
            if (_telemetryClient == null)
            {
                return;
            }
            // The same id fills the authenticated-user, account and user fields.
            _telemetryClient.Context.User.AuthenticatedUserId = userId;
            _telemetryClient.Context.User.AccountId = userId;
            _telemetryClient.Context.User.Id = userId;
        }

        public void AddProperty(string key, string value)
        { 
            if (_telemetryClient == null)
            {
                return;
            }
            // The key and value are stored on the shared context, so they go out with each later
            // event rather than just one.
            _telemetryClient.Context.Properties.Add(key, value);
        }

        public void TrackEvent(EventTelemetry eventTelemetry) 
        { 
            if (_telemetryClient == null)
            {
                return;
            }
            _telemetryClient.TrackEvent(eventTelemetry);
        }
    }
}
