/*
 * Server-only marker component with no fields; only its presence on an entity matters.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Server]
    public class BotCharacterSpawnerComponent : IComponent {
    }
}
