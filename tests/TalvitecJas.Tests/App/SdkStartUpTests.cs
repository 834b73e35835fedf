/*
 * Checks that the app's SDK start-up runs end to end inside the test engine. Firebase
 * initialization is first driven step by step, as at boot. Then the Facebook, Singular and
 * Pushwoosh pipeline states are entered, and engine frames are pumped until the container counts
 * three finished steps. The Facebook activation count and the push token are read beforehand, so
 * the assertions can see that they changed.
 */
using Facebook.Unity;
using Firebase.Analytics;
using Talvitec.Jas.Client.Analytics.Firebase;
using Talvitec.Jas.Client.Applications.Managers.PlayerSettings;
using Talvitec.Jas.Client.Plugins.Singular;
using Talvitec.Jas.Client.SceneManagement.Flow.Initialization;
using UnityEngine;
using UnityEngine.LowLevel;
using Xunit;

namespace TalvitecJas.Tests.App
{
    /// <summary>SDK start-up (Firebase, Facebook, Singular, Pushwoosh).</summary>
    [Collection("Unity engine state")]
    public class SdkStartUpTests
    {
        /// <summary>
        /// Firebase starts at boot with the player settings' id; then the pipeline's Facebook,
        /// Singular and Pushwoosh states start their SDKs, each going on to the next state.
        /// </summary>
        [Fact]
        public void BootAndPipelineStatesStartTheSdks()
        {
            var start = new AppContainer();
            var di = start.Application.Di;
            var playerSettings = di.Resolve<IManagerPlayerSettings>();
            // An iterator cannot take ref or out parameters, so a one-element array carries the
            // ready flag out of Initialize.
            var firebaseReady = new bool[1];
            foreach (var step in FirebaseModule.Initialize(di, playerSettings, firebaseReady))
                Assert.False(((WaitWhile)step).keepWaiting);
            var activations = FB.ActivationsCount;
            var pushToken = Pushwoosh.Instance.PushToken;

            di.Instantiate<InitializeFacebookState>().Enter();
            di.Instantiate<InitializeSingularStep>().Enter();
            di.Instantiate<InitializePushwooshStep>().Enter();
            // Pumps at most 10 frames of 0.05 s, half a second of engine time, and stops early
            // once all three states report done; a state that never finishes leaves StepsDone
            // below 3 and fails the last assertion.
            for (var i = 0; i < 10 && start.StepsDone < 3; i++)
                EngineLoop.Frame(0.05f);

            Assert.True(firebaseReady[0]);
            Assert.Equal(playerSettings.Id, FirebaseAnalytics.UserId);
            Assert.Equal(activations + 1, FB.ActivationsCount);
            di.Resolve<ISingularController>().SetUserId("player-1");
            Assert.Equal("player-1", SingularSDK.CustomUserId);
            Assert.NotEqual(pushToken, Pushwoosh.Instance.PushToken);
            Assert.StartsWith("PUSHWOOSH_APPLICATION_CODE:", Pushwoosh.Instance.PushToken);
            Assert.Equal(3, start.StepsDone);
        }
    }
}
