/*
 * Debug-context component that holds a line's endpoints and color; DrawDebugLine adds it together
 * with a Destroy timeout.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug
{
    [DebugAttribute]
    public class DebugLineComponent : IComponent
    {
        public Vector3 From;
        public Vector3 To;
        public Color Color;
    }
}
