/*
 * Starts Firebase as a coroutine-style sequence that first requests the dependency check. When the
 * check finishes on the main thread with all dependencies available, it marks success, sets how
 * Crashlytics reports uncaught exceptions and enables analytics with the stored player id.
 */
using System.Collections;
using Firebase;
using Firebase.Analytics;
using Firebase.Crashlytics;
using Firebase.Extensions;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using Zenject;
using ILog = Talvitec.Jas.Shared.Logging.ILog;
using LogManager = Talvitec.Jas.Shared.Logging.LogManager;

namespace Talvitec.Jas.Client.Analytics.Firebase
{
  public static class FirebaseModule
  {
    private static readonly ILog Log = LogManager.CreateLog(nameof (FirebaseModule));
    private const float FirebaseWaitTimer = 8f;

    public static IEnumerable Initialize(
      DiContainer di,
      IManagerPlayerSettings playerSettingsManager,
      bool[] isFirebaseInitialized)
    {
      LogCompanion.Info(Log, "Firebase app: initializing...");
      bool complete = false;
      float startTime = Time.realtimeSinceStartup;
      // The one-element array carries the result back to the caller, because an iterator cannot
      // take ref or out parameters; it reads false until the callback succeeds.
      isFirebaseInitialized[0] = false;
      FirebaseApp.CheckAndFixDependenciesAsync().ContinueWithOnMainThread(task =>
      {
        complete = true;
        DependencyStatus result = task.Result;
        if (result == DependencyStatus.Available)
        {
          FirebaseApp defaultInstance = FirebaseApp.DefaultInstance;
          LogCompanion.Info(Log, $"Firebase app: initialized (app_name={defaultInstance.Name}," + string.Format("is_enabled={0})", Crashlytics.IsCrashlyticsCollectionEnabled));
          isFirebaseInitialized[0] = true;
          FirebaseModule.InitializeFirebaseNonFatalExceptions();
          FirebaseModule.InitializeFirebaseAnalytics(playerSettingsManager);
        }
        else
          LogCompanion.Error(Log, $"Firebase app: Error, could not resolve all Firebase dependencies: {string.Format("{0}", result)}");
      });
      // Yields until the callback has run or 8 seconds of real time pass; after a timeout the
      // callback may still complete later and set the flag then.
      yield return new WaitWhile(() => !complete && startTime + FirebaseWaitTimer > Time.realtimeSinceStartup);
    }

    private static void InitializeFirebaseNonFatalExceptions()
    {
      // Uncaught exceptions are reported as fatal only when Crashlytics collection is enabled.
      if (!Crashlytics.IsCrashlyticsCollectionEnabled)
        return;
      Crashlytics.ReportUncaughtExceptionsAsFatal = true;
    }

    private static void InitializeFirebaseAnalytics(
      IManagerPlayerSettings playerSettingsManager)
    {
      Debug.Log("Firebase analytics: initializing");
      string id = playerSettingsManager.Id;
      // In order, this enables collection, sets a sign-up method property, sets the user id from
      // player settings and logs an app-open event.
      FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
      FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Fake");
      FirebaseAnalytics.SetUserId(id);
      FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
      Debug.Log("Firebase analytics: initialized");
    }
  }
}
