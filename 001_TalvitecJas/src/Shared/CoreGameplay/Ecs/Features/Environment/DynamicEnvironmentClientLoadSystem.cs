using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    /// <summary>
    /// Creates one meta entity per DynamicEnvironmentObject in the loaded scenes, keyed by the game
    /// object name. Inactive objects are included.
    /// </summary>
    public class DynamicEnvironmentClientLoadSystem : IMetaLoadRootsSystem
    {
        public void LoadRoots(Contexts contexts, IMetaIdProvider metaIdProvider)
        {
            foreach (var dynamicObject in Object.FindObjectsOfType<DynamicEnvironmentObject>(true))
            {
                var metaEntity = contexts.meta.CreateEntity();
                metaEntity.AddMetaId(metaIdProvider.Next());
                metaEntity.AddMetaRoot(dynamicObject.gameObject, null);
                metaEntity.AddDynamicEnvironment(dynamicObject.name, dynamicObject.timeScale, dynamicObject.active);
            }
        }
    }
}
