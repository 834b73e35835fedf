using UnityEngine;

namespace Talvitec.Jas.Client.Features.ConnectionQuality
{
    /// <summary>
    /// Unity asset; values saved in it replace these initializers.
    /// </summary>
    public class GameConnectionQualityConfig : ScriptableObject
    {
        [field: SerializeField] public float RecheckTimePeriod { get; private set; } = 0.5f;
        /// <summary>
        /// A ping above this, up to LowQualityPing, rates Normal, and a ping at or below it rates
        /// High. It must stay below LowQualityPing for the Normal band to exist.
        /// </summary>
        [field: SerializeField] public int MediumQualityPing { get; private set; } = 30;
        /// <summary>
        /// Если пинг выше этого значения, то соединение считается очень низкого качества.
        /// </summary>
        [field: SerializeField] public int LowQualityPing { get; private set; } = 60;
        [field: SerializeField] public float DisconnectOnBadConnectionPeriod { get; private set; } = 10;
    }
}
