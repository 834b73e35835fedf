/*
 * Turns the Unity description on a root source object into meta data. When the description is
 * present, its points amount is written into the root meta entity's grant component, which is
 * added if missing. Source objects without the description produce nothing.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.GrantBeaconPointsToTeamGlobalEvent
{
    public class GrantBeaconPointsToTeamGlobalEventLoadSystem : IMetaLoadNestedDataSystem
    {
        public void LoadNestedData(Contexts contexts, IMetaIdProvider metaIdProvider, MetaId rootId, MetaEntity rootEntity, GameObject rootSource)
        {
            var sourceComponent = rootSource.GetComponent<GrantBeaconPointsToTeamGlobalEventDescription>();
            if (sourceComponent == null)
            {
                return;
            }

            rootEntity.GetOrAdd<GrantBeaconPointsToTeamGlobalEventComponent>().pointsAmount.value = sourceComponent.pointsAmount;
        }
    }
}
