/*
 * Config component holding a Vector3 position, replicated in Init, Interpolation and Client. It is
 * the only component here that uses the Client set.
 */
using CodeGenerator.Attributes;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    [Component(Cache = true), Config]
    [Constructor(nameof(Value))]
    [Replicate("Init", "Interpolation", "Client")]
    public class PositionComponent
    {
        public Vector3 Value;
    }
}
