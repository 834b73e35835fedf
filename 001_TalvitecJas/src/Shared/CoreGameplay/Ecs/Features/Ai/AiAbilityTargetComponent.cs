/*
 * Client component holding the transform chosen as an AI ability target.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Client]
    public class AiAbilityTargetComponent : IComponent
    {
        public Transform transform;
    }
}
