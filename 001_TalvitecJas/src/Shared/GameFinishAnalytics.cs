/*
 * Sends player_battle_finish and battle_perfomance events for the local player when a game ends,
 * then flushes the client. It takes the player's row from the end-game statistics and rounds the
 * damage figures and time in battle to tens. It also recounts bots on team A or B and adds values
 * stored in GameRoomInfo at battle start. Nothing is sent when there is no local player or the
 * statistics have no row for it.
 */
using System.Linq;
using Entitas;
using Talvitec.Analytics.Client;
using Talvitec.Jas.Client;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Teams;
using UnityEngine;

namespace Talvitec.Jas.Shared
{
    public static class GameFinishAnalytics
    {
        public static void Send(IAnalyticsClient analyticsClient, Contexts contexts, EndGameResult gameResult,
            int leaguesMarksDiff)
        {
            SendAnalytics(analyticsClient, contexts, gameResult, leaguesMarksDiff);
        }

        private static void SendAnalytics(IAnalyticsClient analyticsClient, Contexts contexts, EndGameResult gameResult,
            int leaguesMarksDiff)
        {
            if (!contexts.client.hasLocalPlayer)
                return;

            var localPlayerId = contexts.client.localPlayer.Id;
            PlayerGameResults gameResults =
                gameResult.PlayerStatistics.FirstOrDefault(x => x.ActorId.Value == localPlayerId.Value);
            if (gameResults == null)
                return;

            // Rounded to the nearest ten; for example, 1234 damage becomes 1230 and 1236 becomes
            // 1240.
            int damageDone = Mathf.RoundToInt(gameResults.TotalDamage / 10f) * 10;
            int damageTaken = Mathf.RoundToInt(gameResults.TotalTakenDamage / 10f) * 10;
            int damageBlocked = Mathf.RoundToInt(gameResults.TotalBlockedDamage / 10f) * 10;
            // With no game entity on the server, time to end is taken as 0.
            int timeToEnd = Mathf.RoundToInt(contexts.server.hasGame ? contexts.server.gameEntity.gameTime.TimeToEnd : 0);
            // Time since join is TimeToEndAfterJoin minus the current time to end; for example,
            // 600 - 123 = 477, which rounds to 480.
            int timeInBattle = Mathf.RoundToInt((GameRoomInfo.TimeToEndAfterJoin - timeToEnd) / 10f) * 10;
            // Counted again here, so it can differ from the bot_amount sent at battle start.
            int botCount = contexts.server.GetGroup(ServerMatcher.AllOf(ServerMatcher.Actor, ServerMatcher.Bot)).AsEnumerable().Count(x => x.hasTeam && (x.team.value == Team.A || x.team.value == Team.B));
            
            analyticsClient.CreateEvent("player_battle_finish")
                .Set("battle_id", GameRoomInfo.RoomId)
                .Set("faction", GameRoomInfo.DropTeam.Faction.Name)
                .Set("damage_done", damageDone)
                .Set("deaths", gameResults.DeathsCount)
                .Set("time_in_battle_seconds", timeInBattle)
                .Set("finish_reason", gameResult.Reason.ToString())
                .Set("kills", gameResults.KillsCount)
                .Set("assists", gameResults.AssistsCount)
                .Set("objectives", gameResults.Beacons)
                .Set("map", GameRoomInfo.SceneName)
                .Set("player_result", gameResult.GameResult.ToString())
                .Set("place_in_team", GetPlayerPlaceInTeam(gameResult, gameResults.KillsCount))
                .Set("team", GameRoomInfo.Team.ToShortString())
                .Set("time_to_end_after_join", GameRoomInfo.TimeToEndAfterJoin)
                .Set("bot_amount", botCount)
                .Set("damage_taken", damageTaken)
                .Set("damage_blocked", damageBlocked)
                .Set("poi", GameRoomInfo.Poi.ToShortString())
                .Set("league_rating_delta", leaguesMarksDiff)
                .Set("mech_spawns", GameRoomInfo.Spawns.Count(it => it != 0))
                .AddMmSquadInfo()
                .Complete();
            
            analyticsClient.CreateEvent("battle_perfomance")
                .Set("battle_id", GameRoomInfo.RoomId)
                .Set("finish_reason", gameResult.Reason.ToString())
                .Set("map", GameRoomInfo.SceneName)
                .Set("fps_limit", Application.targetFrameRate)
                .Complete();
                
            analyticsClient.Flush();
        }

        private static int GetPlayerPlaceInTeam(EndGameResult gameResult, uint killCount)
        {
            // Place is one plus the number of teammates with strictly more kills, so ties share a
            // place. With teammates on 5, 3 and 3 kills and the player on 3, the place is 2.
            return gameResult.PlayerStatistics.Count(it => it.Team == GameRoomInfo.Team && it.KillsCount > killCount) + 1;
        }
    }
}
