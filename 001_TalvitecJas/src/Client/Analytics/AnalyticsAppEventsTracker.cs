using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Utils;

namespace Talvitec.Jas.Client.Analytics
{
    /// <summary>
    /// Tracks the application's start and quit. On quit the queued events are flushed to the
    /// storages.
    /// </summary>
    public static class AnalyticsAppEventsTracker
    {
        private static IAnalyticsClient _analyticsClient;

        public static void Init(IAnalyticsClient analyticsClient)
        {
            if (_analyticsClient == null)
            {
                ApplicationQuitEventProvider.AppQuit += OnAppQuit;
            }

            _analyticsClient = analyticsClient;
            _analyticsClient.CreateEvent("app_start").Complete();
        }

        private static void OnAppQuit()
        {
            _analyticsClient.CreateEvent("app_quit").Complete();
            _analyticsClient.Flush();
        }
    }
}
