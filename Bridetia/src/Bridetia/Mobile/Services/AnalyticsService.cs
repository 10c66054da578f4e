/*
 * Sends screen views and events to App Center Analytics as named events. Each event carries a copy
 * of the details that Init stored, as its properties. Init must run first: before it, events go
 * out with an empty property set. A later Init replaces every stored detail.
 */
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;

namespace Bridetia.Mobile.Services
{
    /// <summary>
    /// Sends screen views and events, with the app details given to Init, to analytics.
    /// </summary>
    public static class AnalyticsService
    {
        private static Dictionary<string, string> _appDetails = new Dictionary<string, string>();

        public static void Init(string trackingId, string appName, string appVersion, string appId, string screenResolution, string userId, IDictionary<string, string> customDimensions)
        {
            _appDetails = new Dictionary<string, string>
            {
                ["TrackingId"] = trackingId,
                ["AppName"] = appName,
                ["AppVersion"] = appVersion,
                ["AppId"] = appId,
                ["ScreenResolution"] = screenResolution,
                ["UserId"] = userId,
            };
            if (customDimensions == null) { return; }
            foreach (var dimension in customDimensions)
            {
                // The indexer is used rather than Add, so a custom dimension named like a built-in
                // key, such as "UserId", replaces that value instead of throwing.
                _appDetails[dimension.Key] = dimension.Value;
            }
        }

        public static void TrackScreen(string screenName, string screenTitle)
        {
            // Each call sends a fresh copy, so "Title" never enters the shared details. Screen
            // "Home" becomes the event "Screen Home".
            Analytics.TrackEvent("Screen " + screenName, new Dictionary<string, string>(_appDetails) { ["Title"] = screenTitle });
        }

        public static void TrackEvent(string category, string action, string label, long value)
        {
            // Category "Menu" with action "Open" becomes the event "Menu Open", and a value of 5
            // is sent as "5". In this copy, "Label" and "Value" override custom dimensions of the
            // same name.
            Analytics.TrackEvent(category + " " + action, new Dictionary<string, string>(_appDetails) { ["Label"] = label, ["Value"] = value.ToString() });
        }
    }
}
