/*
 * Shows hits that land on the local player's own entities. For each hit event, the target must be
 * owned by the player and the source must resolve to a visible entity that a teammate does not
 * own. Such hits send the source id and positions to the self-hit indicator and the screen hit
 * overlay. Nothing runs until the player has a spawned, living character. The overlay faction is
 * set once, on the first pass where the character's client entity has a faction, and Enter and
 * Exit clear that flag so the faction is set again.
 */
using Entitas;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class SelfHitVisualizer
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _hitEvents;
        private readonly CcgActorId _playerId;
        private bool _factionReady;

        public SelfHitVisualizer(CcgActorId playerId, Contexts contexts)
        {
            _playerId = playerId;
            _contexts = contexts;
            _hitEvents = contexts.client.GetGroup(ClientMatcher.Hit);
        }

        public void Enter()
        {
            _factionReady = false;
        }

        public void Exit()
        {
            _factionReady = false;
        }

        public void Execute(GuiControllerCommonHudScreen uiController)
        {
            ServerEntity playerEntity = _contexts.server.GetEntityWithActor(_playerId);

            if (playerEntity == null || !playerEntity.hasSpawnedCharacter) return;

            // A player without a team keeps Team.None, so the teammate filter below then skips
            // only sources whose owner is also on Team.None.
            Team playerTeam = Team.None;
            if (playerEntity.hasTeam) playerTeam = playerEntity.team.value;

            ServerEntity character =
                _contexts.server.GetEntityWithEntityIdentity(playerEntity.spawnedCharacter.CharacterId);
            if (character == null || character.hasDead)
                return;

            TryInitFaction(uiController);

            foreach (ClientEntity hitEvt in _hitEvents)
            {
                HitComponent hit = hitEvt.hit;
                // TryGet fails for hits without a target id, and those hits are skipped.
                if (!hit.targetId.TryGet(out CcgEntityId targetId))
                    continue;

                ClientEntity target =
                    _contexts.client.GetEntityWithEntityIdentity(targetId);
                // Only targets whose owner is the local player actor count. That covers the
                // character and any other entity that carries this player's owner id.
                if (target == null || !target.hasOwnerId || target.ownerId.Value != _playerId)
                    continue;

                ClientEntity sourceEntity =
                    _contexts.client.GetEntityWithEntityIdentity(hit.sourceId);
                if (sourceEntity == null)
                    continue;

                // A source without a visibility member is replaced by its parent entity. The
                // parent id is read without a has-check, and the parent must itself be visible or
                // the hit is skipped.
                ClientEntity parentEntity = sourceEntity.hasVisibilityMember
                    ? sourceEntity
                    : _contexts.client.GetEntityWithEntityIdentity(sourceEntity.parent.Value);

                if (parentEntity == null ||
                    !parentEntity.hasVisibilityMember)
                    continue;

                // Sources owned by an actor on the local player's team are skipped, so hits from
                // teammates draw nothing. A source with no owner, or whose owner is missing or
                // teamless, is still shown.
                if (parentEntity.hasOwnerId)
                {
                    ServerEntity parentOwner =
                        _contexts.server.GetEntityWithActor(parentEntity.ownerId.Value);
                    if (parentOwner != null && parentOwner.hasTeam && parentOwner.team.value == playerTeam)
                        continue;
                }

                if (!target.hasVisibilityMember)
                    continue;

                // The identity value is narrowed from uint to int and used as the key for both
                // widgets.
                int sourceId = (int)parentEntity.entityIdentity.value.Value;
                Vector3 sourcePosition = parentEntity.visibilityMember.view.Center;
                Vector3 targetPosition = target.visibilityMember.view.Center;

                uiController.ComponentSelfHitVisualizer.ReceiveDamage(sourceId, sourcePosition, targetPosition);
                uiController.RectScreenHitVisualizer.VisualizeHit(sourceId, hit.damage, sourcePosition);
            }
        }

        /// <summary>
        /// The player actor is looked up again without a null check; Execute only calls this after
        /// it has confirmed the actor exists with a spawned character.
        /// </summary>
        private void TryInitFaction(GuiControllerCommonHudScreen uiController)
        {
            if (_factionReady)
                return;

            ServerEntity playerEntity = _contexts.server.GetEntityWithActor(_playerId);

            if (!playerEntity.hasSpawnedCharacter) return;

            ClientEntity characterEntity =
                _contexts.client.GetEntityWithEntityIdentity(playerEntity.spawnedCharacter.CharacterId);
            if (characterEntity == null || !characterEntity.hasFaction)
                return;

            FactionType faction = characterEntity.faction.faction;
            uiController.RectScreenHitVisualizer.SetFaction(faction);
            _factionReady = true;
        }
    }
}
