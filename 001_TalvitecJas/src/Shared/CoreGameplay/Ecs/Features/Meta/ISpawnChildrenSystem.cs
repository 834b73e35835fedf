/*
 * Spawns children for a given root server entity.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface ISpawnChildrenSystem {
        void Execute(ServerEntity root);
    }
}
