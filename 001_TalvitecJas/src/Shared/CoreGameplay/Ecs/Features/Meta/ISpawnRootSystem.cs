/*
 * Spawn step for roots that takes no inputs and runs through Execute.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface ISpawnRootSystem {
        void Execute();
    }
}
