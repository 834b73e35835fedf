using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Spawner;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    /// <summary>
    /// Server-only marker with no data.
    /// </summary>
    [Server]
    public class BotCharacterSpawnerComponent : IComponent {
    }
}
