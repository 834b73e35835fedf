/*
 * Client-only spawn spot for a drop item; GetPoint uses it unless an AI target exists, and
 * EnrichActivationParameters removes it after use.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.DropItem
{
    [Client]
    public class DropItemSpawnPositionComponent : IComponent
    {
        public Vector3 position;
        public Vector3 direction;
    }
}
