/*
 * Initializes the Facebook SDK if needed, activates the app, and keeps the state waiting until
 * initialization has been reported.
 */
using System.Collections;
using Facebook.Unity;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public sealed class InitializeFacebookState : InitializeAsyncApplicationStateBase
    {
        private bool _isInitialized;

        public InitializeFacebookState(ApplicationContainer container, IInitializeApplicationPipeline pipeline)
            : base(container, pipeline)
        {
        }

        protected override IEnumerator InitializationProcess()
        {
            // If the SDK was already initialized, the callback path is skipped and the app is
            // activated directly.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(InitCallback);
            }
            else
            {
                _isInitialized = true;

                // Signal an app activation App Event
                FB.ActivateApp();
            }

            // InitCallback sets the flag even when initialization failed, so a failure is only
            // logged and the pipeline still advances.
            while (!_isInitialized)
            {
                yield return null;
            }

            LogCompanion.Info(Log, "Facebook SDK have been initialized");
        }

        private void InitCallback()
        {
            _isInitialized = true;

            if (FB.IsInitialized)
            {
                FB.ActivateApp();
                return;
            }

            LogCompanion.Error(Log, "Failed to Initialize the Facebook SDK");
        }
    }
}
