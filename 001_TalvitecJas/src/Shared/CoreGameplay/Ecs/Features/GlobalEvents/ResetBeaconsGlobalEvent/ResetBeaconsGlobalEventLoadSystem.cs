/*
 * Marks the root meta entity with the reset-beacons flag when the root source object carries the
 * description marker. Source objects without the marker leave the flag untouched.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.GlobalEvents.ResetBeaconsGlobalEvent
{
    public class ResetBeaconsGlobalEventLoadSystem : IMetaLoadNestedDataSystem
    {
        public void LoadNestedData(Contexts contexts, IMetaIdProvider metaIdProvider, MetaId rootId, MetaEntity rootEntity, GameObject rootSource)
        {
            var sourceComponent = rootSource.GetComponent<ResetBeaconsGlobalEventDescription>();
            if (sourceComponent == null)
            {
                return;
            }

            rootEntity.isResetBeaconsGlobalEvent = true;
        }
    }
}
