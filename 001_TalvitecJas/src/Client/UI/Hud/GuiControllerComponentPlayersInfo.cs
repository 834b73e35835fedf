/*
 * Keeps one player-info widget per server entity in step with the entity list passed to each
 * UpdateEntities call. The first time an id shows up, a widget is built, its component container
 * is added to the shared model under the id's string form, and three HP bar processors are created
 * for it. On every call each listed entity's widget is synced and its processors run against it.
 * Ids that were absent from the latest list lose their widget, their processors and their model
 * entry. Ally or enemy status is worked out only when a widget is created.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Features.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    using Services.ResourcesStorageService;

    public class GuiControllerComponentPlayersInfo
    {
        /// <summary>
        /// Model that every widget's component container is added to. CreateInfoWidget and
        /// RemoveWidget must both key it by id.Value.ToString().
        /// </summary>
        private readonly ModelComponentDictionaryComponentsContainer _modelContainer;
        private readonly IResourceContextManager _resourceContextManager;
        /// <summary>
        /// Ids seen during the current UpdateEntities call. It is cleared at the start of each call
        /// and used afterwards to find stale widgets.
        /// </summary>
        private readonly HashSet<CcgEntityId> _hashSet = new HashSet<CcgEntityId>();
        /// <summary>
        /// Holds the processors for each entity. Entries are added together with the matching
        /// _viewEntities entry and removed together with it, so the two dictionaries hold the same
        /// keys.
        /// </summary>
        private readonly Dictionary<CcgEntityId, List<IHpBarProcessor>> _hpBarProcessors = new Dictionary<CcgEntityId, List<IHpBarProcessor>>();
        /// <summary>
        /// Stale ids are gathered here first, because _viewEntities cannot be changed while it is
        /// being enumerated.
        /// </summary>
        private readonly HashSet<CcgEntityId> _removeIdList = new HashSet<CcgEntityId>();
        private readonly Dictionary<CcgEntityId, GuiControllerComponentPlayerInfo> _viewEntities = new Dictionary<CcgEntityId, GuiControllerComponentPlayerInfo>();

        public GuiControllerComponentPlayersInfo(ModelComponentDictionaryComponentsContainer modelContainer, IResourceContextManager resourceContextManager)
        {
            _modelContainer = modelContainer;
            _resourceContextManager = resourceContextManager;
        }

        public void UpdateEntities(
            Contexts contexts,
            ClientEntity myCharacter,
            List<ClientEntity> clientEntities,
            List<ServerEntity> serverEntities,
            Team myTeam,
            bool hasTeam,
            ILocalizationManager localization)
        {
            _hashSet.Clear();
            _removeIdList.Clear();

            for (var i = 0; i < serverEntities.Count; i++)
            {
                var serverEntity = serverEntities[i];
                var entityId = serverEntity.entityIdentity.value;
                _hashSet.Add(entityId);
                // Only an id seen for the first time creates a widget and its processors. Later
                // calls reuse both.
                if (!_viewEntities.TryGetValue(entityId, out var view))
                {
                    // clientEntities is read at the same index as serverEntities, so the two lists
                    // must be index-aligned. It is only read when a widget is being created.
                    var clientEntity = clientEntities[i];
                    // The name and union are passed in only here, when the widget is created.
                    // GetUnion does not run again for an entity that already has a widget.
                    view = CreateInfoWidget(contexts, entityId, serverEntity, myTeam, hasTeam, localization);
                    _viewEntities.Add(entityId, view);
                    var hpBarProcessors = new List<IHpBarProcessor>
                        {new SegmentedHpBarProcessor(contexts, clientEntity, serverEntity, myCharacter), new SegmentedPassiveShieldWithHpBarProcessor(contexts, clientEntity, serverEntity, myCharacter), new SegmentedActiveShieldBarProcessor(contexts, clientEntity, serverEntity, myCharacter)};
                    _hpBarProcessors.Add(entityId, hpBarProcessors);
                }

                view.Sync(contexts, myCharacter, serverEntity);

                // The indexer cannot miss here, because processors were added alongside the view
                // in this call or in an earlier one.
                foreach (var hpBarProcessor in _hpBarProcessors[entityId])
                {
                    hpBarProcessor.Execute(view);
                }
            }

            // Second pass: any widget whose id was not listed this call is marked for removal.
            foreach (var pair in _viewEntities)
            {
                if (!_hashSet.Contains(pair.Key))
                {
                    _removeIdList.Add(pair.Key);
                }
            }

            foreach (var ccgEntityId in _removeIdList)
            {
                // The processors are dropped before the widget so that both dictionaries stay in
                // step. RemoveWidget also removes the model entry.
                _hpBarProcessors.Remove(ccgEntityId);
                RemoveWidget(ccgEntityId);
            }
        }

        private GuiControllerComponentPlayerInfo CreateInfoWidget(Contexts contexts, CcgEntityId id, ServerEntity entity, Team myTeam, bool hasTeam, ILocalizationManager localization)
        {
            var name = GuiNameUtils.GetLocalizedName(contexts, entity, localization);
            var union = GetUnion(contexts, entity, hasTeam, myTeam);
            var view = new GuiControllerComponentPlayerInfo(contexts.client, entity, _resourceContextManager, name, union);
            // The model key is the id value as a string, so an id with Value 42 is stored under
            // "42". RemoveWidget removes it with the same key.
            _modelContainer.Model.Add(id.Value.ToString(), view.ComponentContainer);
            return view;
        }

        private void RemoveWidget(CcgEntityId entityId)
        {
            _viewEntities.Remove(entityId);
            _modelContainer.Model.Remove(entityId.Value.ToString());
        }

        /// <summary>
        /// An entity with no owner, or whose owner is gone or has no team, counts as an enemy.
        /// </summary>
        private Union GetUnion(Contexts contexts, ServerEntity entity, bool hasTeam, Team playerTeam)
        {
            if (!entity.hasOwnerId)
            {
                return Union.Enemy;
            }

            // The owner is looked up in the server context by the entity's ownerId value.
            var owner = contexts.server.GetEntityWithActor(entity.ownerId.Value);
            if (owner == null || !owner.hasTeam)
            {
                return Union.Enemy;
            }

            return GetUnion(hasTeam, playerTeam, owner.team.value);
        }

        /// <summary>
        /// With hasTeam false the result is always Enemy, even when the teams match. Otherwise
        /// matching teams give Union and different teams give Enemy, so Red vs Red gives Union and
        /// Red vs Blue gives Enemy.
        /// </summary>
        private static Union GetUnion(bool hasTeam, Team team1, Team team2)
        {
            if (!hasTeam)
            {
                return Union.Enemy;
            }

            return team1 == team2 ? Union.Union : Union.Enemy;
        }
    }
}
