/*
 * Root loader that scans every loaded scene root, including inactive objects, for
 * IMetaRootDescriptionProvider components and lets each one create its meta entities.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    public class MetaRootClientLoadSystem : IMetaLoadRootsSystem
    {
        
        public void LoadRoots(Contexts contexts, IMetaIdProvider metaIdProvider)
        {
            IEnumerable<GameObject> sceneRoots = SceneUtils.GetAllLoadedSceneRoots();

            // SelectMany is lazy, so providers are found scene by scene while the foreach runs,
            // interleaved with the CreateMetaObjects calls.
            IEnumerable<IMetaRootDescriptionProvider>  descriptionProviders= sceneRoots.SelectMany(rootObj => rootObj.GetComponentsInChildren<IMetaRootDescriptionProvider>(includeInactive: true));

            foreach (IMetaRootDescriptionProvider descriptionProvider in descriptionProviders)
                descriptionProvider.CreateMetaObjects(contexts.meta, metaIdProvider);
        }
    }
}
