/*
 * Nested-data loader that finds every IMetaNestedDescriptionProvider on a root's source object and
 * its children, and lets each one create meta entities under the root's id. Unity's
 * GetComponentsInChildren without arguments skips inactive objects, unlike the root loader.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class MetaNestedClientLoadSystem : IMetaLoadNestedDataSystem
    {
        public void LoadNestedData(Contexts contexts, IMetaIdProvider metaIdProvider, MetaId rootId, MetaEntity rootEntity, GameObject rootSource)
        {
            IMetaNestedDescriptionProvider[] nestedProviders = rootSource.GetComponentsInChildren<IMetaNestedDescriptionProvider>();

            foreach (IMetaNestedDescriptionProvider nestedProvider in nestedProviders)
                nestedProvider.CreateMetaObjects(contexts.meta, metaIdProvider, rootSource, rootId);
        }
    }
}
