/*
 * Removes client-side views for characters that the server context marks dead. The reactive
 * trigger collects server entities that have both Character and Dead. Each one is matched to the
 * client entity with the same entity identity and passed to RemoveViews. RemoveViews first
 * recurses into child client entities, except those with DisableRemoveViewWithParent. It then
 * destroys the AI controller, a non-camera sight object and the view, and removes the matching
 * components. A failure while destroying a controller or view is logged and that game object is
 * deactivated instead, so the components are still removed.
 */
using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Ai;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game
{
    /// <summary>
    /// Destroy dead entities with assigned views
    /// </summary>
    public class ClientKillSystem : ReactiveSystem<ServerEntity>
    {
        private readonly Contexts _contexts;
        private readonly IViewService _viewService;
        private readonly IAiBehaviourFactory _aiBehaviourFactory;

        private static readonly ILog Log = LogManager.CreateLog<ClientKillSystem>();

        public ClientKillSystem(Contexts contexts, IViewService viewService, IAiBehaviourFactory aiBehaviourFactory)
            : base(contexts.server)
        {
            _contexts = contexts;
            _viewService = viewService;
            _aiBehaviourFactory = aiBehaviourFactory;
        }
        
        protected override ICollector<ServerEntity> GetTrigger(IContext<ServerEntity> context)
        {
            return context.CreateCollector(ServerMatcher
                .AllOf(ServerMatcher.Character, ServerMatcher.Dead));
        }

        protected override bool Filter(ServerEntity entity)
        {
            return entity.hasCharacter && entity.hasDead;
        }

        protected override void Execute(List<ServerEntity> deadCharacters)
        {
            foreach (var character in deadCharacters)
            {
                // Same condition as Filter; a character that no longer has Dead is left alone.
                if (!character.hasDead)
                {
                    continue;
                }

                // Server and client entities are linked only by the shared entity identity value,
                // so a dead character with no client counterpart has nothing to remove.
                var viewEntity = _contexts.client.GetEntityWithEntityIdentity(character.entityIdentity.value);
                if (viewEntity == null)
                {
                    continue;
                }

                RemoveViews(_contexts, _viewService, _aiBehaviourFactory, viewEntity);
            }
        }

        /// <summary>
        /// Static, with its dependencies passed in as arguments, so it needs no instance of this
        /// system. It recurses along the Parent links, so children are cleared before the entity's
        /// own components.
        /// </summary>
        public static void RemoveViews(Contexts contexts, IViewService viewService,
            IAiBehaviourFactory aiBehaviourFactory,
            ClientEntity entity)
        {
            if (entity.hasEntityIdentity)
            {
                // Children are client entities whose Parent value equals this entity's identity;
                // an entity without an identity skips this step.
                var childrenEntities = contexts.client.GetEntitiesWithParent(entity.entityIdentity.value);
                if (childrenEntities != null && childrenEntities.Count > 0)
                {
                    foreach (var childEntity in childrenEntities)
                    {
                        // A flagged child keeps its view and all its components when its parent's
                        // views are removed.
                        if (childEntity.isDisableRemoveViewWithParent)
                        {
                            continue;
                        }

                        RemoveViews(contexts, viewService, aiBehaviourFactory, childEntity);
                    }
                }
            }

            if (entity.hasAiBehaviour)
            {
                var controller = entity.aiBehaviour.controller;
                try
                {
                    // A controller that also implements IViewController is not passed to the AI
                    // factory; only the AiBehaviour component is removed for it here.
                    if (!(controller is IViewController))
                    {
                        aiBehaviourFactory.DestroyController(controller);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e,
                        $"An unexpected error on destroy ai controller (view={GetViewName(controller)},entity={entity})");
                    // The controller's game object is switched off so it stops updating, and
                    // RemoveAiBehaviour below still runs.
                    TryDisableGameObject(controller);
                }

                entity.RemoveAiBehaviour();
            }

            // A sight flagged as a camera is kept along with its component; any other sight's game
            // object is destroyed through Unity's Object.Destroy.
            if (entity.hasSight && !entity.sight.isCamera)
            {
                Object.Destroy(entity.sight.transform.gameObject);
                entity.RemoveSight();
            }

            if (entity.hasView)
            {
                try
                {
                    viewService.DestroyView(entity, entity.view.Controller);
                }
                catch (Exception e)
                {
                    Log.Error(e,
                        $"An unexpected error on destroy view (view={GetViewName(entity.view.Controller)},entity={entity})");
                    TryDisableGameObject(entity.view.Controller);
                }

                // Runs whether or not DestroyView threw, so the entity does not keep a view
                // component after a failed teardown.
                entity.RemoveView();
            }

            if (entity.hasAsset)
            {
                entity.RemoveAsset();
            }
        }

        /// <summary>
        /// Builds a label for log messages: the type name, plus the game object name for
        /// MonoBehaviour controllers. It returns a placeholder for null, or when reading the name
        /// throws.
        /// </summary>
        private static string GetViewName(object controller)
        {
            if (controller == null)
            {
                return "(null)";
            }

            try
            {
                if (controller is MonoBehaviour monoBehaviour)
                {
                    return $"({controller.GetType().Name}={monoBehaviour.gameObject.name})";
                }

                return controller.GetType().Name;
            }
            catch
            {
                return "(error)";
            }
        }

        /// <summary>
        /// Best effort: any exception is swallowed, including a failed cast when the controller is
        /// not a MonoBehaviour.
        /// </summary>
        private static void TryDisableGameObject(object controller)
        {
            try
            {
                ((MonoBehaviour)controller).gameObject.SetActive(false);
            }
            catch
            {
            }
        }
    }
}
