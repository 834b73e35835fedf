/*
 * Client component whose force vectors the external-forces move system adds into one velocity.
 * When maxLateralSpeed holds a value, that system caps the horizontal part of the sum to it.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    /// <summary>
    ///     This component allow external forces applied to entity.
    /// </summary>
    [Client]
    public class PhysicsExternalForces : IComponent
    {
        public List<Vector3> forces = new List<Vector3>();
        public Talvitec.Meta.Engine.Core.Commons.Maybe<float> maxLateralSpeed;
    }
}
