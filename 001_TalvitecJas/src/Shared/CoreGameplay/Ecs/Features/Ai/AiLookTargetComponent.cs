/*
 * Client-side component holding a world position for an AI to look toward.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    [Client]
    public class AiLookTargetComponent : IComponent
    {
        public Vector3 lookPosition;
    }
}
