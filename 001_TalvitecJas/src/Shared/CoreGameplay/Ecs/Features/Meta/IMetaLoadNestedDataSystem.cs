/*
 * Meta load step that loads nested data under a root id, its meta entity and its source game
 * object.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface IMetaLoadNestedDataSystem : IMetaLoadSystem {
        void LoadNestedData(Contexts contexts, IMetaIdProvider metaIdProvider, MetaId rootId, MetaEntity rootEntity,
            GameObject rootSource);
    }
}
