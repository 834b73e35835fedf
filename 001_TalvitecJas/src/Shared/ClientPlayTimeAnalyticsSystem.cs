/*
 * Reports the local player's battle activity every 30 seconds while the client has a game. Each
 * Execute counts frames with move, look, fire, reload and ability input for local input entities
 * that are not dead. Once the stopwatch crosses a new 30-second mark, the system sends a
 * player_in_battle event with the actor's kill, death, assist and beacon totals. It also sends a
 * player_in_battle_input event with the frame counts, then flushes the client. The counters are
 * reset after each report, so each input event covers only the frames since the previous one.
 */
using System.Diagnostics;
using Entitas;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.Model;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared
{
    public class ClientPlayTimeAnalyticsSystem : IExecuteSystem
    {
        private readonly Contexts _contexts;
        private readonly IAnalyticsClient _analyticsClient;
        /// <summary>
        /// Started when the system is built, not when a game begins, so reported times count from
        /// construction.
        /// </summary>
        private readonly Stopwatch _time;
        /// <summary>
        /// Entities with Input but no Actor component, whose input is counted each frame.
        /// </summary>
        private readonly IGroup<ClientEntity> _inputLocalGroup;

        /// <summary>
        /// Last 30-second mark sent, so that each mark is reported once.
        /// </summary>
        private int _reportedSeconds;

        private int _inputMoveFrames;
        private int _inputLookFrames;
        private int _inputFireTriggerFrames;
        private int _inputAbilityTriggerFrames;
        private int _inputReloadingTriggerFrames;

        public ClientPlayTimeAnalyticsSystem(Contexts contexts, IAnalyticsClient analyticsClient)
        {
            _contexts = contexts;
            _analyticsClient = analyticsClient;
            _time = Stopwatch.StartNew();
            _inputLocalGroup = contexts.client.GetGroup(
                ClientMatcher
                .AllOf(ClientMatcher.Input)
                .NoneOf(ClientMatcher.Actor));
        }

        public void Execute()
        {
            if (!_contexts.client.hasGame)
                return;
            
            TrackPlayerInput();
                       
            // For example, 75 elapsed seconds align to 60. The first 29 seconds align to 0 and
            // send nothing.
            int elapsedSeconds = AlignSeconds((int)_time.Elapsed.TotalSeconds);
            // If a long frame skips a mark, only the latest mark is sent. For example, going from
            // 59 to 91 seconds reports only 90.
            if (elapsedSeconds == 0 || elapsedSeconds == _reportedSeconds) 
                return;
            
            _reportedSeconds = elapsedSeconds;
            
            GameId gameId = _contexts.client.game.id;
            // Without a local player, the actor is null and all totals stay 0.
            ServerEntity playerActor = _contexts.client.hasLocalPlayer
                ? _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id)
                : null;
            int killsCount = 0, deathsCount = 0, assistsCount = 0, beacons = 0;
            if (playerActor != null)
            {
                // Totals are cast to int, and a missing statistics component counts as 0.
                killsCount = playerActor.hasKills ? (int)playerActor.kills.total : 0;
                deathsCount = playerActor.hasDeaths ? (int)playerActor.deaths.total : 0;
                assistsCount = playerActor.hasAssistsStatistic ? (int)playerActor.assistsStatistic.total : 0;
                beacons = playerActor.hasBeaconCapturedStatistic ? (int)playerActor.beaconCapturedStatistic.total : 0;
            }
            SendPlayerInBattleAnalytics(gameId, elapsedSeconds, killsCount, deathsCount, assistsCount, beacons, playerActor);
            SendInputAnalytics(gameId, elapsedSeconds);
                       
            _analyticsClient.Flush();
        }

        private void SendPlayerInBattleAnalytics(GameId gameId, int alignedSeconds, int killsCount, int deathsCount, int assistsCount, int beacons,
            ServerEntity playerActor)
        {
            // Faction, team, bot amount and map come from GameRoomInfo. Team and StartBotCount are
            // the values that ClientStartGameAnalyticSystem stored.
            var playerInBattleEvent = _analyticsClient.CreateEvent("player_in_battle")
                .Set("battle_id", gameId.Value)
                .Set("time_in_battle_seconds", alignedSeconds)
                .Set("faction", GameRoomInfo.DropTeam.Faction.Name)
                .Set("team", GameRoomInfo.Team.ToShortString())
                .Set("bot_amount", GameRoomInfo.StartBotCount)
                .Set("kills", killsCount)
                .Set("deaths", deathsCount)
                .Set("assists", assistsCount)
                .Set("objectives", beacons)
                .Set("map", GameRoomInfo.SceneName);
            // mech_name is set only when the actor has a spawned character that the client context
            // knows.
            FillSpawnedCharacter(playerActor, playerInBattleEvent);

            playerInBattleEvent.Complete();
        }

        private void SendInputAnalytics(GameId gameId, int alignedSeconds)
        {
            _analyticsClient.CreateEvent("player_in_battle_input")
                .Set("battle_id", gameId.Value)
                .Set("time_in_battle_seconds", alignedSeconds)
                .Set("move", _inputMoveFrames)
                .Set("look", _inputLookFrames)
                .Set("fire", _inputFireTriggerFrames)
                .Set("reload", _inputReloadingTriggerFrames)
                .Set("ability", _inputAbilityTriggerFrames)
                .Complete();
            ResetInput();
        }

        private void TrackPlayerInput()
        {
            foreach (var client in _inputLocalGroup)
            {
                InputComponent input = client.input;
                // Frames where the entity is dead are not counted for any input.
                if (!client.hasDead)
                {
                    if (!input.MoveDirection.IsAlmostZero())
                        _inputMoveFrames++;
                    if (!input.ViewDirection.IsAlmostZero())
                        _inputLookFrames++;
                    if (input.TriggerPressed)
                        _inputFireTriggerFrames++;
                    if (input.ReloadPressed)
                        _inputReloadingTriggerFrames++;
                    if (input.Ability1Pressed)
                        _inputAbilityTriggerFrames++;
                }
            }
        }

        private void ResetInput()
        {
            _inputMoveFrames = 0;
            _inputLookFrames = 0;
            _inputFireTriggerFrames = 0;
            _inputAbilityTriggerFrames = 0;
            _inputReloadingTriggerFrames = 0;
        }

        private void FillSpawnedCharacter(ServerEntity playerActor, IAnalyticsEventBuilder playerInBattleEvent)
        {
            if (playerActor == null || !playerActor.hasSpawnedCharacter)
                return;

            var clientEntityWithEntityIdentity = _contexts.client.GetEntityWithEntityIdentity(playerActor.spawnedCharacter.CharacterId);
            if (clientEntityWithEntityIdentity != null)
                playerInBattleEvent.Set("mech_name", clientEntityWithEntityIdentity.character.id.Value);
        }

        /// <summary>
        /// Rounds down to a multiple of 30 by integer division; for example, 59 becomes 30 and 60
        /// stays 60.
        /// </summary>
        private static int AlignSeconds(int elapsedSeconds)
        {
            return (elapsedSeconds / 30) * 30;
        }
    }
}
