/*
 * Unique client component holding the actor id of the local player.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Unique]
    public class LocalPlayerComponent : IComponent {
        public CcgActorId Id;
    }
}
