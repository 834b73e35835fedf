using System.Collections.Generic;
using System.IO;
using Services.ResourcesStorageService;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Shared;
using UnityEngine;
using Zenject;

namespace TalvitecJas.Tests.App
{
    /// <summary>
    /// The application container as ApplicationInitializer.StartApplication builds it: player
    /// settings bound, the boot scene's canvas present, Initialize run, then the container bound
    /// and the common UI downloaded; with a pipeline that counts the states that ask to go on.
    /// </summary>
    internal sealed class AppContainer : IInitializeApplicationPipeline
    {
        public ApplicationContainer Application { get; }
        public int StepsDone { get; private set; }

        public AppContainer()
        {
            Resources.RootFolder = GameResources.Folder;
            UnityEngine.Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
            PlayerPrefs.DeleteAll();
            Object.Instantiate(Resources.Load<UguiGameObjectReferences>("UI/UguiGameObjectReferences"));
            var di = new DiContainer();
            var playerSettings = new ManagerPlayerSettings();
            playerSettings.Init();
            di.BindInstance<IManagerPlayerSettings>(playerSettings);
            var analytics = new AnalyticsClient(new CompositeAnalyticsEventStorage(new List<IAnalyticsEventsStorage>()), new AnalyticsSystemTimeFactory());
            di.BindInstance<IAnalyticsClient>(analytics);
            Application = new ApplicationContainer(di, analytics);
            Application.Initialize();
            di.BindInstance(new ApplicationBlackboard(Application));
            di.BindInstance(Application);
            di.BindInstance<IInitializeApplicationPipeline>(this);
            // As the pipeline's DownloadUiResources state, which comes before the others.
            di.Resolve<IResourceContextManager>().DownloadContext("commonUiResourceContext");
        }

        public void Start()
        {
        }

        public void GoToNextState() => StepsDone++;
    }
}
