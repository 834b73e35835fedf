/*
 * Creates meta objects nested under a root source game object and its root id.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public interface IMetaNestedDescriptionProvider {
        void CreateMetaObjects(MetaContext metaContext, IMetaIdProvider metaIdProvider, GameObject rootSource, MetaId rootId);
    }
}
