/*
 * Leaper flight state: gravity before takeoff, jump gravity, lateral distance flown so far, and
 * the last sampled position.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    [Client]
    public class LeaperJumpStateComponent : IComponent
    {
        public float originalGravity;
        public float gravity;
        public float moveDistance;
        // ReSharper disable once InconsistentNaming
        public Vector3 lastPosition;
    }
}
