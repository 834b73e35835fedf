/*
 * Behavior-tree shared list of AiBeacon entries passed between the beacon tasks.
 */
using System;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.AiCollections;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
{
    [Serializable]
    public class SharedListBeacons : SharedList<AiBeacon>
    {
    }
}
