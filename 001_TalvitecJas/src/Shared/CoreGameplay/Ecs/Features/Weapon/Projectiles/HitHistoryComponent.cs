/*
 * Records the ids of entities a projectile has already hit. The set ignores duplicate ids and
 * starts empty when the component object is created.
 */
#pragma warning disable CS8618
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [Client]
    public class HitHistoryComponent : IComponent {
        public HashSet<CcgEntityId> entities = new HashSet<CcgEntityId>();
    }
}
