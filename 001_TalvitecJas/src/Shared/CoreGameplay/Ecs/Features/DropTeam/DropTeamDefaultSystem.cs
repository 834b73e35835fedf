/*
 * Reacts to deaths by putting the owner's drop team on cooldown and blocking the drop-team slot
 * the dead character used. Each frame it walks all entities with Character and Dead and handles
 * every character id once, through a set of processed ids. Deaths seen before the game entity has
 * GameTime are only recorded and get no penalty. The started flag is only ever set, never cleared.
 * A missing slot number, slot or drop team is logged as a warning and skipped.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.DropTeam
{
    public class DropTeamDefaultSystem : IExecuteSystem
    {
        private static readonly ILog s_log = LogManager.CreateLog<DropTeamDefaultSystem>();

        /// <summary>
        /// Ids stay in this set for the lifetime of the system, so a character that remains Dead
        /// over many frames is handled once.
        /// </summary>
        private readonly HashSet<CcgEntityId> _processedDeadCharacters = new HashSet<CcgEntityId>();
        private readonly Contexts _contexts;
        private readonly IGroup<ServerEntity> _deadCharacters;
        private readonly IGroup<ServerEntity> _dropTeams;
        private readonly float _dropTeamCooldownAfterDeath;

        private bool _gameStarted;

        public DropTeamDefaultSystem(Contexts contexts, float dropTeamCooldownAfterDeath)
        {
            _contexts = contexts;
            _dropTeamCooldownAfterDeath = dropTeamCooldownAfterDeath;
            _deadCharacters = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Character, ServerMatcher.Dead));
            _dropTeams = contexts.server.GetGroup(ServerMatcher.DropTeam);
        }

        public void Execute()
        {
            foreach (ServerEntity deadCharacter in _deadCharacters)
            {
                CcgEntityId characterId = deadCharacter.entityIdentity.value;
                
                if(_processedDeadCharacters.Contains(characterId)) continue;
                
                // A death met while _gameStarted is false is still added to the set below, so it
                // is not penalised later, even once the game has started.
                if (_gameStarted)
                {
                    CcgActorId characterOwnerId = deadCharacter.ownerId.Value;
                    SetDropTeamSpawnCooldown(characterOwnerId);
                    BlockDropTeamCharacterSlot(deadCharacter);
                }

                _processedDeadCharacters.Add(characterId);
            }

            // The flag is refreshed after the loop. Deaths in the frame where GameTime first
            // appears are therefore still treated as pre-start, and penalties apply from the next
            // frame.
            if (!_gameStarted)
            {
                ServerEntity gameEntity = _contexts.server.gameEntity;
                _gameStarted = gameEntity.hasGameTime;
            }
        }

        private void BlockDropTeamCharacterSlot(ServerEntity deadCharacter)
        {
            if (!deadCharacter.hasCharacterDropTeamSlotNumber)
            {
                s_log.Warn("Dead character without drop team slot (" +
                        $"game_id={_contexts.server.game.id}," +
                        $"actor_id={deadCharacter.ownerId.Value}," +
                        $"character_id={deadCharacter.entityIdentity.value})");
                return;
            }

            uint slotNumber = deadCharacter.characterDropTeamSlotNumber.slotNumber;
            // Both slot number and owner must match, so equal slot numbers belonging to different
            // actors are told apart.
            ServerEntity slot = _contexts.server.GetGroup(ServerMatcher.DropTeamSlot)
                    .AsEnumerable()
                    .FirstOrDefault(a => a.dropTeamSlot.value == slotNumber && a.ownerId.Value == deadCharacter.ownerId.Value);

            if (slot == null)
            {
                s_log.Warn("Drop team slot number not found (" +
                        $"game_id={_contexts.server.game.id}," +
                        $"actor_id={deadCharacter.ownerId.Value}," +
                        $"character_id={deadCharacter.entityIdentity.value}," +
                        $"slot_number={slotNumber})");
                return;
            }

            // A blocked slot drops out of the owner's MechCount the next time
            // DropTeamCacheMembersCountSystem recounts.
            slot.isDropTeamSlotBlocked = true;
        }

        private void SetDropTeamSpawnCooldown(CcgActorId characterOwnerId)
        {
            ServerEntity dropTeam = GetActorDropTeam(characterOwnerId);
            if (dropTeam == null)
            {
                s_log.Warn($"Drop team not found (actor_id={characterOwnerId})");
                return;
            }
            
            // Replace overwrites any cooldown already on the drop team, passing the configured
            // after-death value as both arguments.
            dropTeam.ReplaceSimpleCooldown(_dropTeamCooldownAfterDeath, _dropTeamCooldownAfterDeath);
        }

        /// <summary>
        /// Linear search that returns the first drop team owned by the actor, or null when there is
        /// none.
        /// </summary>
        private ServerEntity GetActorDropTeam(CcgActorId actorId)
        {
            foreach (ServerEntity dropTeam in _dropTeams)
            {
                if (dropTeam.ownerId.Value == actorId)
                {
                    return dropTeam;
                }
            }

            return null;
        }
    }
}
