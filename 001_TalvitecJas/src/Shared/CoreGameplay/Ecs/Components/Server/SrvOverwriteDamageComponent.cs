/*
 * Server-context component holding a single unsigned integer value.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Server {
    [Server]
    public class SrvOverwriteDamageComponent : IComponent {
        public uint value;
    }
}
