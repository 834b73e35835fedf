/*
 * Server-only per-shield tracking: the last sampled guard position, the distance and time in the
 * current measuring window, and the accumulated still time.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    /// <inheritdoc cref="Entitas.IComponent" />
    [Server]
    public class PassiveShieldStateComponent : Entitas.IComponent
    {
        public Vector3 lastGuardPosition;
        public float defendDistance;
        public float defendDistanceMeasureTime;
        public float standsStillTime;
    }
}
