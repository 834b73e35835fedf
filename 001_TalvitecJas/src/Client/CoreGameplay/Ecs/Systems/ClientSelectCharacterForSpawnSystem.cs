/*
 * Runs the spawn screen flow for the local player. Each Execute compares the local client actor
 * with its server-side copy. It closes the screen when the match is finished, when the character
 * has spawned, or once no drop team slot is left unblocked. Otherwise it opens the screen, after
 * an after-death delay on every opening but the first, and builds minimap processors bound to that
 * screen. It then refreshes slot and cooldown state and sends a SpawnRequest for the first
 * selection event. A pending request is tracked on the actor entity, timed out after
 * ResendRequestTimeout and resent whenever a JoinResponse is seen meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;
using Talvitec.Jas.Client.UI.Minimap;
using Talvitec.Jas.Client.UI.SpawnPanel;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services.Network;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Messages;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Systems
{
    public class ClientSelectCharacterForSpawnSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        private static readonly ILog Log = LogManager.CreateLog<ClientSelectCharacterForSpawnSystem>();
        /// <summary>
        /// Seconds a pending request stays tracked. Each Execute subtracts the frame time from it,
        /// so at about 0.0167 s per frame the entry lasts roughly 30 frames unless a resend
        /// restarts it at 0.5.
        /// </summary>
        private const float ResendRequestTimeout = 0.5f;
        private readonly ITimeService _timeService;
        private readonly CcgActorId _playerActorId;
        private readonly Contexts _contexts;
        private readonly ISpawnScreenService _spawnScreenService;
        private readonly IGroup<InputEntity> _inputEventsGroup;
        private readonly IClientToServerConnection _connection;
        private readonly IMinimapManager _minimapManager;
        private readonly IFinishGameService _finishGameService;
        /// <summary>
        /// Lets the very first opening of the screen skip the after-death delay. Every later
        /// opening goes through DelayRequired.
        /// </summary>
        private bool _showFirstTime = true;

        private readonly List<IMinimapEntityProcessor> _minimapEntityProcessors = new List<IMinimapEntityProcessor>();
        /// <summary>
        /// Latched when no drop team slot is left unblocked. Nothing here clears it, so from then
        /// on Execute only closes the screen.
        /// </summary>
        private bool _allCharactersDestroyed;
        private readonly float _afterDeathDelaySeconds;
        private bool _delayActivated;
        /// <summary>
        /// Accumulated delay time. It is only meaningful while _delayActivated is true.
        /// </summary>
        private float _timeInDelaySeconds;
        private readonly HierarchyLocator _hierarchyLocator;

        public ClientSelectCharacterForSpawnSystem(
            CcgActorId playerActorId,
            Contexts contexts,
            ITimeService timeService,
            ISpawnScreenService spawnScreenService,
            IClientToServerConnection connection,
            IMinimapManager minimapManager,
            IFinishGameService finishGameService,
            TimeSpan afterDeathDelay,
            HierarchyLocator hierarchyLocator)
        {
            _minimapManager = minimapManager;
            _hierarchyLocator = hierarchyLocator;
            _afterDeathDelaySeconds = (float) afterDeathDelay.TotalSeconds;
            _playerActorId = playerActorId;
            _contexts = contexts;
            _timeService = timeService;
            _spawnScreenService = spawnScreenService;
            _connection = connection;
            _finishGameService = finishGameService;
            _inputEventsGroup = contexts.input.GetGroup(InputMatcher.SpawnCharacterFromDropTeamSlotEvent);
        }

        public void Execute()
        {
            // Checked before anything else, so a finished match keeps the screen closed whatever
            // the actor state is.
            if (_finishGameService.Finished)
            {
                _spawnScreenService.CloseScreen();
                return;    
            }

            if (_allCharactersDestroyed)
            {
                _spawnScreenService.CloseScreen();
                return;
            }
            // The client entity holds local request bookkeeping (SentSpawnRequest). The server
            // entity mirrors server state such as SpawnedCharacter.
            var actor = _contexts.client.GetEntityWithActor(_playerActorId);
            var actorRemote = _contexts.server.GetEntityWithActor(_playerActorId);
            if (actorRemote == null)
            {
                return;
            }

            // A spawned character means the request succeeded. Removing the pending marker stops
            // further timeouts and resends.
            if (actorRemote.hasSpawnedCharacter)
            {
                if (actor.hasSentSpawnRequest)
                {
                    actor.RemoveSentSpawnRequest();
                }
                
                _spawnScreenService.CloseScreen();
                return;
            }
       
            var deltaTime = _timeService.TimeSinceLastFrameSeconds;
            // Example: a timeout of 0.5 with a 0.2 s frame becomes 0.3, and a resend is attempted.
            // A later 0.3 s frame brings it to 0, and the marker is dropped without a resend.
            if (actor.hasSentSpawnRequest)
            {
                actor.sentSpawnRequest.timeout -= deltaTime;
                if (actor.sentSpawnRequest.timeout <= 0)
                {
                    actor.RemoveSentSpawnRequest();
                }
                else
                {
                    ResendSpawnRequestOnJoinResponse(actor, (int)actor.sentSpawnRequest.slotNumber, (int)actor.sentSpawnRequest.spawnPointNumber);
                }
            }

            // The flag is latched only when every DropTeamSlot entity is blocked. With no slot
            // entities at all, Any returns false and the flag is latched as well.
            if (!_contexts.server.GetGroup(ServerMatcher.DropTeamSlot).AsEnumerable().Any(a => !a.isDropTeamSlotBlocked))
            {
                _spawnScreenService.CloseScreen();
                _allCharactersDestroyed = true;
                return;
            }
            
            // Screen is null both before the first opening and after any CloseScreen, which is how
            // a reopening after death reaches the delay.
            if (_spawnScreenService.Screen == null)
            {
                if (DelayRequired(deltaTime))
                {
                    return;
                }
                
                _spawnScreenService.CreateScreen();
                // Processors are rebuilt for each new screen because each one is bound to that
                // screen's Minimap.
                CreateMinimapProcessors();
            }

            foreach (var processor in _minimapEntityProcessors)
            {
                processor.Execute();
            }

            UpdateSpawnPanel();
            HandleSelectedCharacter(actor);
        }

        /// <summary>
        /// Returns true while the screen should stay hidden. Example with a 3 s delay and 0.5 s
        /// frames: the first call only activates the delay and returns true, then totals of 0.5
        /// through 2.5 return true, and the call reaching 3.0 resets the flag and returns false.
        /// </summary>
        private bool DelayRequired(float deltaTime)
        {
            if (_showFirstTime)
            {
                _showFirstTime = false;
                return false;
            }
            
            if (!_delayActivated)
            {
                _delayActivated = true;
                // The activating call does not count its own frame time, so the delay runs from
                // the next call.
                _timeInDelaySeconds = 0;
                return true;
            }
            _timeInDelaySeconds += deltaTime;
            if (_timeInDelaySeconds < _afterDeathDelaySeconds)
            {
                return true;
            }

            _delayActivated = false;
            return false;
        }

        private void HandleSelectedCharacter(ClientEntity actor)
        {
            // Only the first selection event is used per Execute. Any others are left to the
            // cleanup that destroys input entities.
            foreach (var e in _inputEventsGroup.AsEnumerable())
            {
                var slotNumber = e.spawnCharacterFromDropTeamSlotEvent.slotNumber;
                var pointNumber = e.spawnCharacterFromDropTeamSlotEvent.spawnPointNumber;
                SendSpawnRequest(actor, slotNumber, pointNumber);
                break;
            }
        }

        private void UpdateSpawnPanel()
        {
            // Exactly one DropTeam entity is expected. When it is missing, the panel update and
            // the screen event polling are both skipped for this frame.
            var dropTeamEntity = _contexts.server.GetGroup(ServerMatcher.DropTeam).GetSingleEntity();
            if (dropTeamEntity == null)
            {
                Log.Error("Drop team not found.");
                return;
            }
            var screen = _spawnScreenService.Screen;
            var isDropCooldownActive = dropTeamEntity.HasCooldown();
            // The screen state follows the team's drop cooldown, and the expiry time is pushed
            // only while that cooldown is active.
            screen.SetState(isDropCooldownActive);
            if (isDropCooldownActive)
            {
                screen.SetCooldown(dropTeamEntity.GetFullExpireTime());
            }
            foreach (var e in _contexts.server.GetGroup(ServerMatcher.DropTeamSlot))
            {
                var slotNumber = (int)e.dropTeamSlot.value;
                // A slot is shown as available exactly when it is not blocked.
                screen.SetSlotState(slotNumber, !e.isDropTeamSlotBlocked);
            }
            // This runs before HandleSelectedCharacter in Execute, so a selection the screen adds
            // here as a spawn event is read and sent in the same Execute.
            screen.PollEventsTo(_contexts.input);
        }

        private void ResendSpawnRequestOnJoinResponse(ClientEntity actor, int slotNumber, int pointNumber)
        {
            // At most one resend per call, and only while a JoinResponse message entity is present
            // in the network context.
            foreach (var e in _contexts.network.GetEntities(NetworkMatcher.NetworkMessage))
            {
                if (e.hasNetworkMessage && e.networkMessage.Message is JoinResponse)
                {
                    SendSpawnRequest(actor, slotNumber, pointNumber);
                    return;
                }
            }
        }
        
        private void SendSpawnRequest(ClientEntity actor, int slotNumber, int pointNumber)
        {
            var request = SpawnRequest.Get();
            request.SlotNumber = (uint) slotNumber;
            request.PointNumber = (uint) pointNumber;
            _connection.SendReliable(request);
            request.Recycle();
            // Replace overwrites any pending request, so a new selection or a resend restarts the
            // timeout at ResendRequestTimeout.
            actor.ReplaceSentSpawnRequest((uint) slotNumber, (uint) pointNumber, ResendRequestTimeout);
        }

        private void CreateMinimapProcessors()
        {
            // Clearing first keeps processors bound to an earlier screen from running against a
            // replaced Minimap.
            _minimapEntityProcessors.Clear();
            _minimapEntityProcessors.Add(new MinimapSyncCharactersProcessor(_contexts, _spawnScreenService.Screen.Minimap));
            _minimapEntityProcessors.Add(new MinimapSyncBossProcessor(_contexts, _spawnScreenService.Screen.Minimap));
            _minimapEntityProcessors.Add(new MinimapSyncBeaconsProcessor(_contexts, _spawnScreenService.Screen.Minimap));
            _minimapEntityProcessors.Add(new MinimapSpawnPanelBeaconsProcessor(_contexts, _spawnScreenService.Screen.Minimap, _minimapManager));
            _minimapEntityProcessors.Add(new MinimapSyncContestZoneProcessor(_contexts, _spawnScreenService.Screen.Minimap, _hierarchyLocator));
            _minimapEntityProcessors.Add(new MinimapSyncBlockedAreasProcessor(_contexts, _spawnScreenService.Screen.Minimap));
        }

        /// <summary>
        /// Teardown and match completion both close the screen, so it does not outlive the system
        /// or the match.
        /// </summary>
        public void TearDown()
        {
            _spawnScreenService.CloseScreen();
        }

        public void MatchComplete(EndGameResult result)
        {
            _spawnScreenService.CloseScreen();
        }
    }
}
