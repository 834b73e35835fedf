/*
 * Serializable data types for timer messages and match-result scoring. Also an asset holding the
 * delay before returning to the main menu and the score given per statistic type.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Statistics;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [System.Serializable]
    public sealed class RemainingTimeMessagesConfig
    {
        public string gameMode;
        /// <summary>
        /// Remaining-time values in seconds, one per notification.
        /// </summary>
        public int[] remainingTimeSecondsNotifications;
    }
    
    [System.Serializable]
    public sealed class StatScoreValue
    {
        public StatisticType type;
        public float scoreValue;
    }

    [CreateAssetMenu(menuName = "Settings/MatchResultsSettings", fileName = "MatchResultsSettings", order = 0)]
    public sealed class MatchResultsSettings : ScriptableObject
    {
        public int redirectToMainMenuTimeSeconds;
        
        public StatScoreValue[] scoreSettings;
    }
}
