/*
 * Kills characters standing inside active death zones. Each Execute, once the game entity has game
 * time, rebuilds the list of zone components from the meta entities the active zones refer to. It
 * then checks every spawned character's position against each zone.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DeathZone
{
    public class DeathZoneSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _actorsWithCharacters;
        private readonly IGroup<ServerEntity> _deathZones;
        private readonly List<DeathZoneComponent> _deathZoneList = new List<DeathZoneComponent>();

        public DeathZoneSystem(Contexts contexts)
        {
            _contexts = contexts;
            _deathZones = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.ActiveDeathZone, ServerMatcher.MetaRef));
            _actorsWithCharacters = contexts.server.GetGroup(ServerMatcher.SpawnedCharacter);
        }

        public void Execute()
        {
            // Nothing happens until the game entity has game time.
            if (!_contexts.server.gameEntity.hasGameTime)
            {
                return;
            }
            Update();
        }

        private void Update()
        {
            var server = _contexts.server;
            UpdateDeathZoneList();

            foreach (var actor in _actorsWithCharacters)
            {
                // The actor stores only the character's id, so the character entity is looked up
                // to get its position.
                var character = server.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
                Vector3 actorPosition = character.position.value;

                foreach (var deathZone in _deathZoneList)
                {
                    // There is no break, so a character inside several zones is passed to
                    // KillViaSystem once per zone.
                    if (deathZone.IsInsideDeathZone(actorPosition))
                    {
                        KillUtils.KillViaSystem(character);
                    }
                }
            }
        }

        private void UpdateDeathZoneList()
        {
            // Rebuilt on every update, so zones that become active or inactive count from the next
            // Execute.
            _deathZoneList.Clear();
            foreach (var deathZoneEntity in _deathZones)
            {
                // The zone's shape and check come from the meta entity's deathZone component,
                // found through the server entity's metaRef.
                var contestZoneArea = _contexts.meta.GetEntityWithMetaId(deathZoneEntity.metaRef.value);
                _deathZoneList.Add(contestZoneArea.deathZone);
            }
        }
    }
}
