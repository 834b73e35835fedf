/*
 * Debug-context component that holds a circle's center, radius and color; DrawDebugCircle adds it
 * together with a Destroy timeout.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug
{
    [DebugAttribute]
    public class DebugCircleComponent : IComponent
    {
        public Vector3 Center;
        public float Radius;
        public Color Color;
    }
}
