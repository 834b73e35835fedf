/*
 * Holds squad limits and timers. Timers are stored as seconds for the inspector and converted to
 * TimeSpan on each read.
 */
using System;
using UnityEngine;

namespace Talvitec.Jas.Client.Settings
{
    [CreateAssetMenu(menuName = "Settings/SquadsSettings", fileName = "SquadsSettings", order = 0)]
    public sealed class SquadsSettings : ScriptableObject
    {
        /// <summary>
        /// Maximum member count, set in the inspector and read-only to code.
        /// </summary>
        [field:SerializeField] public int MaxMembers { get; private set; }

        [SerializeField] private float _incomeInviteTimeoutSeconds;
        [SerializeField] private float _outcomeInviteTimeoutSeconds;
        [SerializeField] private float _checkSquadPeriodSeconds;
        [SerializeField] private float _goToMatchMakingQueueTimeoutSeconds;

        /// <summary>
        /// Conversion keeps fractions: 1.5 gives 1.5 seconds, and a zero field gives TimeSpan.Zero.
        /// </summary>
        public TimeSpan IncomeInviteTimeout => TimeSpan.FromSeconds(_incomeInviteTimeoutSeconds);
        public TimeSpan OutcomeInviteTimeout => TimeSpan.FromSeconds(_outcomeInviteTimeoutSeconds);
        public TimeSpan CheckSquadPeriod => TimeSpan.FromSeconds(_checkSquadPeriodSeconds);
        public TimeSpan GoToMatchMakingQueueTimeout => TimeSpan.FromSeconds(_goToMatchMakingQueueTimeoutSeconds);
    }
}
