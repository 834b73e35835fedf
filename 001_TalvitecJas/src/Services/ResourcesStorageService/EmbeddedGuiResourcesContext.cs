/*
 * Resource context for the embedded UI id with no required resources. Its DownloadOnDevice skips
 * the resource system and returns an operation already completed successfully, so listeners
 * attached afterwards get no status event. Asset requests go through the base handler chain.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Services.ResourcesStorageService {
    public class EmbeddedGuiResourcesContext : BaseResourcesContext {
        public EmbeddedGuiResourcesContext(IResourceSystem resourceSystem, IProcessAggregatorsFactory processAggregatorsFactory, IdGenerator idGenerator)
            : base(resourceSystem, processAggregatorsFactory, idGenerator) { }

        public override string Id => "embeddedUiResourceContext";

        protected override IEnumerable<string> RequiredResources() {
            yield break;
        }

        public override ILoadingOperation DownloadOnDevice() {
            var loading = new LoadingOperation();
            loading.CompleteSuccess();
            return loading;
        }
    }
}
