/*
 * Another client-only marker component; it carries no fields, only presence.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client]
    public class HudHpWithShieldBarComponent : IComponent {
    }
}
