/*
 * Wraps a single start of a context's DownloadOnDevice and raises OnComplete with itself when that
 * operation changes status. Start may run once; a second call throws. If the returned operation is
 * no longer loading, no subscription is made and OnComplete is never raised, so callers must check
 * the returned status.
 */
using System;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Services.ResourcesStorageService {
    public class ContextDownloadProcess {
        public event Action<ContextDownloadProcess> OnComplete;
        public readonly IResourcesContext ResourcesContext;

        public ILoadingOperation InnerLoadingOperation { get; private set; }
        public LoadingOperation OutLoadingOperation { get; }

        public ContextDownloadProcess(IResourcesContext resourcesContext, LoadingOperation outLoadingOperation) {
            OutLoadingOperation = outLoadingOperation;
            ResourcesContext    = resourcesContext;
        }

        public ILoadingOperation Start() {
            if (InnerLoadingOperation != null) {
                throw new JasException("Loading already started");
            }

            InnerLoadingOperation =  ResourcesContext.DownloadOnDevice();
            if (InnerLoadingOperation.Status == LoadingStatus.Loading) {
                InnerLoadingOperation.OnStatusChanged += HandleCompleteLoading;
            }
            return InnerLoadingOperation;
        }

        /// <summary>
        /// Unsubscribes before notifying, so one status change yields one completion.
        /// </summary>
        private void HandleCompleteLoading(LoadingStatus state) {
            InnerLoadingOperation.OnStatusChanged -= HandleCompleteLoading;
            OnComplete?.Invoke(this);
        }
    }
}
