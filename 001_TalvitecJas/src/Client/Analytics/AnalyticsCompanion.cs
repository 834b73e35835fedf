using Talvitec.Analytics.Client;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Client.Analytics
{
    /// <summary>
    /// Player-level global properties. The storages read them by these names: Firebase turns "id"
    /// into its user id and "battles" into a user property, Pushwoosh sends "id" as "user_id".
    /// </summary>
    public static class AnalyticsCompanion
    {
        public const string PlayerIdProperty = "id";
        public const string PlayerBattlesCountProperty = "battles";

        public static void SetPlayerId(this IAnalyticsClient analyticsClient, string playerId)
        {
            analyticsClient.SetGlobalProperty(PlayerIdProperty, playerId);
        }

        public static void SetPlayerId(this IAnalyticsClient analyticsClient, PlayerId playerId)
        {
            SetPlayerId(analyticsClient, playerId.Value);
        }

        public static void SetPlayerBattlesCount(this IAnalyticsClient analyticsClient, int battlesCount)
        {
            analyticsClient.SetGlobalProperty(PlayerBattlesCountProperty, battlesCount);
        }
    }
}
