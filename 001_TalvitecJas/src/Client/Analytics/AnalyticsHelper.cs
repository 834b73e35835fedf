using Talvitec.Analytics.Client;
using Talvitec.Jas.Shared;

namespace Talvitec.Jas.Client.Analytics
{
    /// <summary>
    /// Reports the local player's mech: "mech_spawn" when the spawn screen opens and
    /// "mech_game_finish" at the end of the game, each with the battle id and the mech's name.
    /// Nothing is sent while the local player has no spawned mech.
    /// </summary>
    public sealed class AnalyticsHelper : IAnalyticsHelper
    {
        private readonly IAnalyticsClient _analyticsClient;

        public AnalyticsHelper(IAnalyticsClient analyticsClient)
        {
            _analyticsClient = analyticsClient;
        }

        public void ReportMechOnSpawn(Contexts contexts)
        {
            ReportMech("mech_spawn", contexts);
        }

        public void ReportMechOnGameFinish(Contexts contexts)
        {
            ReportMech("mech_game_finish", contexts);
        }

        private void ReportMech(string eventName, Contexts contexts)
        {
            if (!contexts.client.hasLocalPlayer)
                return;

            var playerActor = contexts.server.GetEntityWithActor(contexts.client.localPlayer.Id);
            if (playerActor == null || !playerActor.hasSpawnedCharacter)
                return;

            var character = contexts.client.GetEntityWithEntityIdentity(playerActor.spawnedCharacter.CharacterId);
            if (character == null)
                return;

            _analyticsClient.CreateEvent(eventName)
                .Set("battle_id", GameRoomInfo.RoomId)
                .Set("mech_name", character.character.id.Value)
                .Complete();
        }
    }
}
