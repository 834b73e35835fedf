/*
 * Behavior-tree shared variable holding one beacon's entity identity.
 */
using System;
using BehaviorDesigner.Runtime;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai.Beacons
{
    [Serializable]
    public class SharedBeacon : SharedVariable<CcgEntityId>
    {
    }
}
