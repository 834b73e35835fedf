/*
 * Stores an unsigned frame number with no behaviour attached.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    public class RemoteFrameComponent : IComponent {
        public uint Value;
    }
}
