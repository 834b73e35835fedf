/*
 * Enriches a server entity using its meta entity and the contexts.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface ISpawnEnrichSystem {
        void EnrichEntity(Contexts contexts, MetaEntity meta, ServerEntity entity);
    }
}
