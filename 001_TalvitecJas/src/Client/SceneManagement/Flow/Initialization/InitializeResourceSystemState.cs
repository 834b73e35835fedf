/*
 * Startup step that initializes the resource system and waits for it, failing the state if
 * initialization fails.
 */
using System;
using System.Collections;
using Talvitec.Jas.Shared.ResourceSystem;
using Services.ResourcesStorageService;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class InitializeResourceSystemState : InitializeAsyncApplicationStateBase 
    {
        public InitializeResourceSystemState(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }

        protected override IEnumerator InitializationProcess()
        {
            // InitializationProcess is not an iterator itself, so this Resolve runs as soon as the
            // method is called, while the loading work starts only when the returned coroutine is
            // first advanced.
            var resourceSystem = Di.Resolve<IResourceSystem>();

            return InitializeResourceSystem(resourceSystem);
        }

        private IEnumerator InitializeResourceSystem(IResourceSystem resourceSystem)
        {
            ILoadingOperation initProcess = resourceSystem.Initialize();

            while (initProcess.Status == LoadingStatus.Loading)
            {
                yield return null;
            }

            if (initProcess.Status == LoadingStatus.Failed)
            {
                throw new Exception($"{this}. Init resource system failed");
            }

            if (initProcess.Status == LoadingStatus.Success)
            {
                yield break;
            }
            
            // Reached only for a status other than Loading, Failed or Success.
            throw new NotImplementedException($"{this}. Can't handle status: {initProcess.Status}");
        }
    }
}
