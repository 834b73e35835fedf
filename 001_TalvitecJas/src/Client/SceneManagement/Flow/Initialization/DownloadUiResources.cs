/*
 * Downloads the "commonUiResourceContext" resource context, the same one CheckClientVersionState
 * names when it creates its dialogs, and lets this async state finish only when the download
 * succeeds.
 */
using System;
using System.Collections;
using Services.ResourcesStorageService;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    public class DownloadUiResources : InitializeAsyncApplicationStateBase
    {
        public DownloadUiResources(ApplicationContainer container, IInitializeApplicationPipeline pipeline) : base(container, pipeline)
        {
        }
        
        protected override IEnumerator InitializationProcess()
        {
            var resourcesContextManager = Di.Resolve<IResourceContextManager>();
            return InitializeResourceSystem(resourcesContextManager);
        }
        
        private IEnumerator InitializeResourceSystem(IResourceContextManager resourcesContextManager)
        {
            // Status is polled once per frame while it is Loading. Failed, or any status other
            // than Success, throws. The base wrapper logs the exception, and since there is no
            // OnError override here, the pipeline does not advance.
            var downloadProcess = resourcesContextManager.DownloadContext("commonUiResourceContext");
            while (downloadProcess.Status == LoadingStatus.Loading)
            {
                yield return null;
            }

            if (downloadProcess.Status == LoadingStatus.Failed)
            {
                throw new Exception($"{this}. Init resource system failed");
            }

            if (downloadProcess.Status == LoadingStatus.Success)
            {
                yield break;
            }

            throw new Exception($"{this}. Can't handle status: {downloadProcess.Status}");
        }
    }
}
