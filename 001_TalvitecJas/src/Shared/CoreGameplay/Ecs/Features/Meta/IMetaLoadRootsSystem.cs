/*
 * Meta load step that loads roots, drawing ids from a provider.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface IMetaLoadRootsSystem : IMetaLoadSystem {
        void LoadRoots(Contexts contexts, IMetaIdProvider metaIdProvider);
    }
}
