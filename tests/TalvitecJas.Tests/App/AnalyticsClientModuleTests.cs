using System.IO;
using System.Threading;
using Talvitec.Jas.Client.Analytics;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.App
{
    public class AnalyticsClientModuleTests
    {
        [Fact]
        public void AppStartEventIsWrittenToTheEventsFolderOnFlush()
        {
            Resources.RootFolder = GameResources.Folder;
            Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            var folder = Path.Combine(Application.persistentDataPath, "analytics_events");
            var client = AnalyticsClientModule.CreateClient(false);

            AnalyticsAppEventsTracker.Init(client);
            client.Flush();

            for (var i = 0; i < 50 && !(Directory.Exists(folder) && Directory.GetFiles(folder, "*.events").Length > 0); i++)
                Thread.Sleep(100);
            Assert.Single(Directory.GetFiles(folder, "*.events"));
        }
    }
}
