/*
 * Creates and destroys Unity-based AI controllers. CreateController loads a prefab by AI name from
 * the configured resource context, instantiates it and takes its IAiController component. It then
 * initializes the controller with the entity and the bot's custom data and passes along the asset
 * holder. DestroyController later releases that holder and destroys the controller's GameObject.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Meta.Model.Config;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai
{
    public class AiUnityBehaviourFactory : UnityBaseService, IAiBehaviourFactory
    {
        private readonly Contexts _contexts;
        private readonly JasGameConfig _gameConfig;

        public AiUnityBehaviourFactory(
            Contexts contexts,
            JasGameConfig gameConfig,
            IResourceContextManager resourceContextManager,
            string resourcesContextName)
            : base(resourceContextManager, resourcesContextName)
        {
            _contexts = contexts;
            _gameConfig = gameConfig;
        }

        public IAiController CreateController(string aiName, ClientEntity entity)
        {
            var controllerHolder = ResourceContextManager.GetAsset<GameObject>(aiName, ResourcesContextName);
            // Throws when the instantiated prefab has no IAiController component.
            var controller = Ensure
                .NotNull(Object.Instantiate(controllerHolder.Value).GetComponent<IAiController>(), nameof(IAiController));

            var customData = GetCustomData(entity);
            // The holder is stored on the controller so DestroyController can release the asset.
            controller.InitializeAi(_contexts, entity, customData, Maybe<IResourceHolder>.Some(controllerHolder));
            return controller;
        }

        public void DestroyController(IAiController controller)
        {
            if (controller.ResourceHolder.TryGet(out var controllerHolder))
            {
                ResourceContextManager.ReleaseAssetHolder(controllerHolder);
            }

            if (controller is MonoBehaviour monoBehaviour)
            {
                Object.Destroy(monoBehaviour.gameObject);   
            }
        }
        
        protected override void OnDispose()
        {
        }

        private BundleSnapshot GetCustomData(ClientEntity entity)
        {
            // Custom data comes from the predefined drop team of the bot that owns the entity. An
            // owner that is missing, is not a bot, or is a bot without a drop team gets
            // BundleSnapshot.Empty.
            var ownerEntity = _contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (ownerEntity == null || !ownerEntity.hasBot)
            {
                return BundleSnapshot.Empty;
            }

            if (!ownerEntity.bot.dropTeamName.TryGet(out var dropTeamName))
            {
                return BundleSnapshot.Empty;
            }

            var dropTeam = _gameConfig.PredefinedDropTeams[dropTeamName];
            return dropTeam.CustomData;
        }
    }
}
