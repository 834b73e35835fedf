/*
 * Unique component on server and client that holds the contest zone's replicated state: the
 * current phase, how many events have finished, when the phase last changed and how many areas
 * each team has lost.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.ContestZone
{
    using Entitas.CodeGeneration.Attributes;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;

    [Unique]
    [Server]
    [Client]
    public class ContestZoneStateComponent : AutoReplicationBase, IAutoReplicationMarker
    {
        public enum ZoneState
        {
            Disabled = 0,
            Activating,
            Contest,
            Ending
        }

        /// <summary>
        /// The phase is stored as an int field and exposed through State, which casts to and from
        /// ZoneState.
        /// </summary>
        private IntField stateInt;
        public IntField eventCount;
        public FloatField stateSwitchTime;
        /// <summary>
        /// All five fields are created here, including the two blocked-area counters declared below
        /// State.
        /// </summary>
        public ContestZoneStateComponent()
        {
            stateInt = Int();
            eventCount = Int();
            stateSwitchTime = Float();
            teamABlockedAreaCount = Int();
            teamBBlockedAreaCount = Int();
        }

        public ZoneState State
        {
            get => (ZoneState) stateInt.value;
            set => stateInt.value = (int) value;
        }

        public IntField teamABlockedAreaCount;
        public IntField teamBBlockedAreaCount;
    }
}
