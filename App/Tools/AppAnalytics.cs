/*
 * Sends named analytics events to an Application Insights wrapper. Each public helper builds a
 * small property dictionary and passes it to TrackEvent. TrackEvent puts platform, app key and the
 * signed-in user's email in front of those properties, copies them and any metrics into an
 * EventTelemetry, and hands it to ApplicationInsightsService. The app key and platform are read
 * from AppState once, when the class is first used, so later changes to AppState never reach
 * events. Login also registers the email as the user id before it tracks anything.
 */
using System;
using System.Collections.Generic;
using WorkLog.Forms.Common;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace App.Tools
{
    public static class AppAnalytics
    {
        /// <summary>
        /// Read once during static initialization; a null becomes an empty string, so the property
        /// value sent is never null.
        /// </summary>
        private static readonly string AppName = AppState.Instance.AppKey ?? "";
        private static readonly string Platform = AppState.Instance.AppPlatform ?? "";

        public static void Login(string email)
        {
            // A null or empty email skips both the user-id registration and the login event.
            if (String.IsNullOrEmpty(email))
                return;

            ApplicationInsightsService.Instance.RegisterUserId(email);

            var properties = new Dictionary<string, string>
            {
                { "email", email }
            };

            TrackEvent("login", properties);
        }

        public static void ShowOffer()
        {
            TrackEvent("offer-show", new Dictionary<string, string>());
        }

        public static void CloseOffer()
        {
            TrackEvent("offer-close", new Dictionary<string, string>());
        }

        public static void BuyClick(string message = "")
        {
            TrackEvent("buyclick", new Dictionary<string, string>
            {
                { "reason", message }
            });
        }

        /// <summary>
        /// Logged under the same purchase event name as TrackPurchase; the two are told apart by
        /// status failed and a reason in place of a name.
        /// </summary>
        public static void TrackPurchaseWithError(PurchaseType type, string message = "")
        {
            TrackEvent("purchase", new Dictionary<string, string>
            {
                { "type", type.ToString() },
                { "status", "failed" },
                { "reason", message }
            });
        }

        public static void Restore()
        {
            TrackEvent("restore");
        }

        public static void TrackUpgrade()
        {
            TrackEvent("upgrade");
        }

        public static void TrackPurchase(PurchaseType type, string name = "")
        {
            TrackEvent("purchase", new Dictionary<string, string>
            {
                { "type", type.ToString() },
                { "status", "success" },
                { "name", name }
            });
        }

        public static void TrackKeyMetric()
        {
            TrackEvent("keymetric");
        }

        public static void Register(string email)
        {
            var properties = new Dictionary<string, string>()
            {
                { "email", email }
            };

            TrackEvent("register", properties);
        }

        /// <summary>
        /// ex must not be null, because Message is read directly; Source and StackTrace may be null
        /// and are sent as null values.
        /// </summary>
        public static void TrackCrash(Exception ex)
        {
            var properties = new Dictionary<string, string>();
            properties.Add("message", ex.Message);
            properties.Add("source", ex.Source);
            properties.Add("stacktrace", ex.StackTrace);
            TrackEvent("crash", properties);
        }

        public static void TrackEvent(string eventName,
            Dictionary<string, string> eventProperties = null,
            Dictionary<string, double> eventMetrics = null)
        {
            // Events without a name are dropped without any signal.
            if (String.IsNullOrEmpty(eventName))
                return;

            var properties = new Dictionary<string, string>
            {
                { "platform", Platform },
                { "appkey", AppName }
            };

            // username is added only when a user is signed in, and its value can still be null if
            // that user has no email.
            if (AppState.Instance.CurrentUser != null)
                properties.Add("username", AppState.Instance.CurrentUser?.Email);


            // Caller properties are merged with Dictionary.Add, so a caller key of platform or
            // appkey throws ArgumentException rather than overriding; username throws too when a
            // user is signed in.
            if (eventProperties != null)
                foreach (var x in eventProperties)
                {
                    properties.Add(x.Key, x.Value);
                }

            var ev = new EventTelemetry(eventName);
            foreach (var p in properties)
                ev.Properties.Add(p);

            // Metrics go straight onto the telemetry, with no default metrics added.
            if (eventMetrics != null)
                foreach (var x in eventMetrics)
                {
                    ev.Metrics.Add(x);
                }


            ApplicationInsightsService.Instance.TrackEvent(ev);
        }

        public static void PageView(object view)
        {
            if (view == null)
                return;

            // Keeps only the short type name, so App.Pages.HomePage becomes HomePage; a name
            // without a dot is used unchanged.
            var pageName = view.GetType().ToString();
            if (pageName.Contains("."))
            {
                pageName = pageName.Remove(0, pageName.LastIndexOf('.') + 1);
            }

            // The page name travels as the event property, while the event name is always
            // pageview.
            var properties = new Dictionary<string, string>
            {
                {"event",pageName}
            };

            TrackEvent("pageview", properties);
        }
    }
}
