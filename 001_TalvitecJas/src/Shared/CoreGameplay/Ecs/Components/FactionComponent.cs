/*
 * Client-only component storing which faction an entity belongs to.
 */
using Entitas;
using Talvitec.Jas.Shared.Model;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client]
    public class FactionComponent : IComponent {
        public FactionType faction;
    }
}
