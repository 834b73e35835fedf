/*
 * Startup step that binds a UDP ping based geo region resolver for later use and waits for it to
 * order the regions. It logs the outcome and never fails the state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Talvitec.Jas.Client.MatchMaking;
using Talvitec.Jas.Client.Meta;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.SceneManagement.Flow.Initialization
{
    [UsedImplicitly]
    public class ResolvePreferredGeoRegionsState : InitializeAsyncApplicationStateBase
    {
        private readonly IMetaApi _metaApi;

        public ResolvePreferredGeoRegionsState(
            ApplicationContainer container,
            IInitializeApplicationPipeline pipeline,
            IMetaApi metaApi
        )
            : base(container, pipeline)
        {
            _metaApi = metaApi;
        }

        protected override IEnumerator InitializationProcess()
        {
            var ping = new UdpPingBasedGeoRegionResolver(new MetaApiPingEndpointsProvider(_metaApi));
            // Bound before the ping completes, so the binding exists even if resolution fails.
            Di.Bind<IGeoRegionResolver>().FromInstance(ping).AsSingle();

            var regionsTask = ping.ResolveRegionsPreferredOrder();

            yield return TasksUtils.WaitWithCoroutine(regionsTask);

            // A fault is only logged, so startup continues; Result is read only in the other
            // branches, where the task has not faulted.
            if (regionsTask.IsFaulted)
            {
                Log.Error(regionsTask.Exception, "Can't resolve geo regions");
            }
            else if (regionsTask.Result.Count == 0)
            {
                // An empty list is treated as an environment without regions, not as an error.
                Log.Info("Geo regions are not defined in that environment");
            }
            else
            {
                Log.Info("Region pings: " + string.Join(", ", regionsTask.Result));
            }
        }
    }
}
