/*
 * Temporary meta component holding a root's source GameObject and resource handle; MetaLoadSystem
 * reads both, then clears and removes it.
 */
using Entitas;
using JetBrains.Annotations;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta
{
    [MetaAttribute]
    public class MetaRootComponent : IComponent
    {
        public GameObject source;
        public IResourcesRequestHandle<GameObject> holder;
    }
}
