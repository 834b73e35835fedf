/*
 * Resource context with the id battleResourcesContext, whose download list is three character
 * paths built by ResourcesPathUtils from fixed names. DownloadOnDevice is inherited, so the base
 * sends these paths to the resource system's DownloadOnDisk and sets ReadyForFastLoading from the
 * result.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Shared.ResourceSystem;

namespace Services.ResourcesStorageService {
    public class GameResourcesContext : BaseResourcesContext {

        public GameResourcesContext(IResourceSystem resourceSystem, IProcessAggregatorsFactory processAggregatorsFactory, IdGenerator idGenerator)
            : base(resourceSystem, processAggregatorsFactory, idGenerator) { }

        public override string Id => "battleResourcesContext";

        protected override IEnumerable<string> RequiredResources() {
            foreach (string requiredRobot in RequiredRobots()) {
                yield return requiredRobot;
            }
        }

        private IEnumerable<string> RequiredRobots() {
            yield return ResourcesPathUtils.MakeCharacterPath("hoplite");
            yield return ResourcesPathUtils.MakeCharacterPath("spitfire");
            yield return ResourcesPathUtils.MakeCharacterPath("leaper");
        }
    }
}
