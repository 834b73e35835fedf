using System.Collections.Generic;
using System.IO;
using Talvitec.Analytics.Client;
using Talvitec.Analytics.Client.Memory;
using Talvitec.Jas.Client.Analytics.Firebase;
using Talvitec.Jas.Client.Analytics.PushWoosh;
using Talvitec.Jas.Client.Analytics.Singular;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Shared;
using UnityEngine;

namespace Talvitec.Jas.Client.Analytics
{
    /// <summary>
    /// Builds the client's analytics: one AnalyticsClient whose events go to every storage. The
    /// own analytics service gets them in batches on Flush (written to disk, then uploaded when the
    /// environment names a service address); Firebase (only once it has started), Facebook,
    /// Singular and Pushwoosh get each event as it completes.
    /// </summary>
    public static class AnalyticsClientModule
    {
        private const string EventsFolder = "analytics_events";

        public static IAnalyticsClient CreateClient(bool isFirebaseInitialized)
        {
            var storages = new List<IAnalyticsEventsStorage>
            {
                new AnalyticsInMemoryEventsStorage(StartUnityEventsStorage()),
            };
            if (isFirebaseInitialized)
            {
                storages.Add(new FirebaseAnalyticsStorage());
            }

            storages.Add(new AnalyticsFacebookStorage());
            storages.Add(new SingularAnalyticsStorage());
            storages.Add(new PushWooshAnalyticsStorage());

            return new AnalyticsClient(new CompositeAnalyticsEventStorage(storages), new AnalyticsSystemTimeFactory());
        }

        private static IAnalyticsEventsSender StartUnityEventsStorage()
        {
            var persistPath = Path.Combine(Application.persistentDataPath, EventsFolder);
            var storage = AnalyticsUnityEventsStorage.Instance;
            storage.SetPersistentDataPath(persistPath);
            storage.RemoveObsoleteTempFiles();

            var serviceAddress = GameSettings.Instance.GetCurrentEnvironment().analyticsServiceAddress;
            if (!string.IsNullOrWhiteSpace(serviceAddress))
            {
                var sender = AnalyticsUnityEventsSender.Instance;
                sender.SetEndPoint(serviceAddress);
                sender.SetPersistentDataPath(persistPath);
                sender.Start();
                storage.SetSendEventsCallback(sender);
            }

            storage.Start();
            return storage;
        }
    }
}
