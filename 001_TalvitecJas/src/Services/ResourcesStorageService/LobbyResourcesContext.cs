/*
 * Lobby resource context with an empty required list. The inherited DownloadOnDevice still calls
 * the resource system's DownloadOnDisk, for no resources, and sets ReadyForFastLoading from the
 * outcome.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Services.ResourcesStorageService {
    public class LobbyResourcesContext : BaseResourcesContext {

        public LobbyResourcesContext(IResourceSystem resourceSystem, IProcessAggregatorsFactory processAggregatorsFactory, IdGenerator idGenerator)
            : base(resourceSystem, processAggregatorsFactory, idGenerator) { }

        public override string Id => "lobbyResourcesContext";

        protected override IEnumerable<string> RequiredResources() {
            yield break;
        }
    }
}
