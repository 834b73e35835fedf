/*
 * Boots the client from a Unity object that survives scene loads. Its coroutine first sets global
 * serializer and run flags, logging, a Zenject DiContainer and player settings. It then waits on
 * Firebase initialization across frames, builds the analytics client from the result, applies
 * frame-rate settings and adds a quit-event provider. Finally it creates the application
 * container, blackboard and FSM pipeline, and starts the pipeline. The order matters: analytics
 * needs the Firebase outcome, the step tracking needs analytics, and the states built later
 * resolve from bindings made earlier in the same container.
 */
using System.Collections;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Analytics;
using Talvitec.Jas.Client.Analytics.Firebase;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.SceneManagement.Flow;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Jas.Client.Logging;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Serialization.Json;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;
using Zenject;
using LogLevel = Talvitec.Jas.Shared.Logging.LogLevel;
using LogManager = Talvitec.Meta.Engine.Commons.LogManager;

namespace Talvitec.Jas.Client.SceneManagement
{
  public class ApplicationInitializer : MonoBehaviour
  {
    /// <summary>
    /// Stays null until the coroutine reaches StartApplication, and holds the running FSM after
    /// that.
    /// </summary>
    private IFsm _fsm;

    private void Start()
    {
      DontDestroyOnLoad(this);
      StartCoroutine(InitializeAppCoroutine());
    }

    private IEnumerator InitializeAppCoroutine()
    {
      MetaSetup.Serializer = BundleDtoSerializer.Instance;
      IsGameRunChecker.GameIsRun = true;

      InitializeLogging();

      var di = new DiContainer();

      var playerSettings = InitializePlayerSettingsManager(di);

      // Iterator methods cannot take out parameters, so a one-element array carries the Firebase
      // result back; index 0 is read after the loop ends.
      var isFirebaseInitialized = new bool[1];
      // Passes every value yielded by the Firebase setup on to Unity, so that setup can span
      // frames before analytics is created.
      foreach (var _ in InitializeFirebase(di, playerSettings, isFirebaseInitialized))
      {
        yield return _;
      }

      var analytics = InitializeAnalytics(di, playerSettings, isFirebaseInitialized[0]);

      InitializeSceneBenchmark(analytics);
      InitializeSettings(analytics);
      InitApplicationQuitEventProvider(analytics);

      _fsm = StartApplication(di, analytics);
    }

    private static void InitializeSceneBenchmark(IAnalyticsClient analytics)
    {
    }

    private static void InitApplicationQuitEventProvider(IAnalyticsClient analytics)
    {
      TrackAppInitStep(analytics, nameof(InitApplicationQuitEventProvider));
      var eventProvider = new GameObject();
      eventProvider.AddComponent<ApplicationQuitEventProvider>();
    }

    private static void TrackAppInitStep(IAnalyticsClient analytics, string stepName)
    {
      // Each call sends one "app_init_step" event, with the step's name in its "step" field.
      analytics
        .CreateEvent("app_init_step")
        .Set("step", stepName)
        .Complete();
    }

    private static IManagerPlayerSettings InitializePlayerSettingsManager(DiContainer di)
    {
      var playerSettingsManager = new ManagerPlayerSettings();
      playerSettingsManager.Init();
      di.BindInstance<IManagerPlayerSettings>(playerSettingsManager);
      return playerSettingsManager;
    }

    private static void InitializeLogging()
    {
      Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);
      // If the current environment's disableLogs is set, the level is None; otherwise it is All.
      var logFactory = new UnityDebugLogFactory(GameSettings.Instance.GetCurrentEnvironment().disableLogs
        ? LogLevel.None
        : LogLevel.All);
      // The same factory serves both logging systems, so they share one level.
      LogSetup.Factory = logFactory;
      LogManager.SetFactory(logFactory);
    }

    private static void InitializeSettings(IAnalyticsClient analytics)
    {
      TrackAppInitStep(analytics, nameof(InitializeSettings));
      // GetTargetFPS is truncated to an int, so a value of 59.9 becomes 59.
      Application.targetFrameRate = (int) GameSettings.Instance.GetTargetFPS();
    }

    private static IFsm StartApplication(DiContainer di, IAnalyticsClient analytics)
    {
      TrackAppInitStep(analytics, "CreateApplicationContainer");
      var application = new ApplicationContainer(di, analytics);

      // The container is initialized before the blackboard and the container itself are bound into
      // its DI.
      application.Initialize();
      var blackboard = new ApplicationBlackboard(application);
      application.Di.BindInstance(blackboard);
      application.Di.BindInstance(application);

      TrackAppInitStep(analytics, "InitializeApplicationPipeline");
      var fsm = new Fsm();
      // The pipeline is told which state type to begin with.
      var fsmInitializer = new InitializeApplicationPipeline(fsm, application, typeof(StartApplicationState));
      // Injection runs before Setup so the pipeline's injected fields are filled when Setup uses
      // them.
      di.Inject(fsmInitializer);
      fsmInitializer.Setup();

      // States are registered as factories that go through the container, so each one is
      // instantiated with its dependencies when the FSM creates it.
      fsm.RegistryState<StartApplicationState>(di.Instantiate<StartApplicationState>);
      fsm.RegistryState<WorkingApplicationState>(di.Instantiate<WorkingApplicationState>);

      di.BindInstance<IInitializeApplicationPipeline>(fsmInitializer);
      // Start is called only after both states are registered and the pipeline is bound, so
      // anything resolving IInitializeApplicationPipeline during start can find it.
      fsmInitializer.Start();
      return fsm;
    }

    private static IEnumerable InitializeFirebase(
      DiContainer di,
      IManagerPlayerSettings playerSettingsManager,
      bool[] isFirebaseInitialized)
    {
      return FirebaseModule.Initialize(di, playerSettingsManager, isFirebaseInitialized);
    }

    private static IAnalyticsClient InitializeAnalytics(DiContainer di, IManagerPlayerSettings playerSettingsManager, bool isFirebaseInitialized)
    {
      var environment = GameSettings.Instance.GetCurrentEnvironment();
      var analytics = AnalyticsClientModule.CreateClient(isFirebaseInitialized);
      PlayerGlobalAnalytic.Setup(analytics, playerSettingsManager);
      SystemGlobalAnalytic.Setup(analytics, environment.environment.ToString());
      di.BindInstance(analytics);
      AnalyticsAppEventsTracker.Init(analytics);
      return analytics;
    }
  }
}
