/*
 * Core projectile identity. Because id is a primary entity index, Entitas builds a lookup by id,
 * and ids must be unique among entities.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    public class ProjectileComponent : IComponent {
        [PrimaryEntityIndex] public uint id;
        public uint number;
        public CcgActorId ownerId;
        public CcgEntityId characterId;
    }
}
