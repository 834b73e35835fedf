using Talvitec.Analytics.Client;

namespace Talvitec.Jas.Client.Features.Hud
{
    /// <summary>
    /// Properties that battle analytics events share: which game it is, and how the local player
    /// has done in it so far.
    /// </summary>
    public static class BattleAnalyticsEventExtensions
    {
        /// <summary>
        /// The battle id, game mode and map, when the client context holds the game; the time in
        /// battle when the game time is known.
        /// </summary>
        public static IAnalyticsEventBuilder AddCommonGameInfo(this IAnalyticsEventBuilder builder, Contexts contexts)
        {
            var client = contexts.client;
            if (client.hasGame)
            {
                builder
                    .Set("battle_id", client.game.id.Value)
                    .Set("game_mode", client.game.gameMode)
                    .Set("map", client.game.map);
            }

            if (client.hasSystemTime)
            {
                builder.Set("time_in_battle_seconds", client.systemTime.Total);
            }

            return builder;
        }

        /// <summary>
        /// The local player's kills, damage dealt and damage taken, as the server replicated them
        /// to its actor. Nothing is added while the actor is unknown.
        /// </summary>
        public static IAnalyticsEventBuilder AddPlayerStatistics(this IAnalyticsEventBuilder builder, Contexts contexts)
        {
            if (!contexts.client.hasLocalPlayer)
            {
                return builder;
            }

            var actor = contexts.server.GetEntityWithActor(contexts.client.localPlayer.Id);
            if (actor == null)
            {
                return builder;
            }

            if (actor.hasKills)
            {
                builder.Set("kills", (int) actor.kills.total);
            }

            if (actor.hasTotalDamageStatistic)
            {
                builder.Set("damage_dealt", (int) actor.totalDamageStatistic.total);
            }

            if (actor.hasTotalTakenDamageStatistic)
            {
                builder.Set("damage_taken", (int) actor.totalTakenDamageStatistic.value);
            }

            return builder;
        }
    }
}
