/*
 * At client initialization, gives every LocalEnvironmentObject found in the loaded scenes its own
 * client entity. Each object's GameObject is then passed with that entity to the view service to
 * create the view.
 */
using Entitas;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public class LocalEnvironmentObjectClientLoadSystem : IInitializeSystem
    {
        private readonly Contexts _contexts;
        private readonly IViewService _viewService;

        public LocalEnvironmentObjectClientLoadSystem(Contexts contexts, IViewService viewService)
        {
            _contexts = contexts;
            _viewService = viewService;
        }

        [UsedImplicitly]
        public void Initialize()
        {
            // The true argument includes inactive GameObjects in the search.
            LocalEnvironmentObject[] localEnvObjects = UnityEngine.Object.FindObjectsOfType<LocalEnvironmentObject>(true);
            if (localEnvObjects == null || localEnvObjects.Length == 0)
            {
                return;
            }

            foreach (LocalEnvironmentObject localEnvironmentObject in localEnvObjects)
            {
                ClientEntity entity = _contexts.client.CreateEntity();
                _viewService.CreateView(_contexts, entity, localEnvironmentObject.gameObject);
            }
        }
    }
}
