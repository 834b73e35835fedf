/*
 * Passive shield activation settings, read from blueprints and copied onto server shield entities.
 * The class also provides serialization, copying and tolerant equality for replication.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.PassiveShield
{
    /// <inheritdoc cref="Entitas.IComponent" />
    [Client]
    [Server]
    public class PassiveShieldActivationSettingsComponent : IReplicationComponent
    {
        /// <summary>
        /// Starting and maximum shield hit points, used for the shield's Health and MaxHealth.
        /// </summary>
        public uint initialHitPoints;
        public uint maxHitPoints;
        /// <summary>
        /// Seconds of accumulated still time needed to activate, and the average speed at or above
        /// which the shield deactivates.
        /// </summary>
        public float timeWithoutMove;
        public float speedThreshold;

        /// <inheritdoc />
        public void ReadFrom(IDataReader reader)
        {
            // Fields are read in the same order WriteTo writes them; changing one order without
            // the other corrupts the stream.
            initialHitPoints = reader.ReadUInt();
            maxHitPoints = reader.ReadUInt();
            timeWithoutMove = reader.ReadFloat();
            speedThreshold = reader.ReadFloat();
        }

        /// <inheritdoc />
        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(initialHitPoints);
            writer.WriteUInt(maxHitPoints);
            writer.WriteFloat(timeWithoutMove);
            writer.WriteFloat(speedThreshold);
        }

        /// <inheritdoc />
        public void CopyTo(IReplicationComponent component)
        {
            // The target must be this same type, or the cast throws.
            var cast = (PassiveShieldActivationSettingsComponent) component;
            cast.initialHitPoints = initialHitPoints;
            cast.maxHitPoints = maxHitPoints;
            cast.timeWithoutMove = timeWithoutMove;
            cast.speedThreshold = speedThreshold;
        }

        /// <inheritdoc />
        public bool EqualsTo(IReplicationComponent component)
        {
            return Equals((PassiveShieldActivationSettingsComponent) component);
        }

        private bool Equals(PassiveShieldActivationSettingsComponent other)
        {
            // Hit points compare exactly and floats within 0.0001, so 1.00005 and 1.0 count as
            // equal.
            return initialHitPoints == other.initialHitPoints &&
                   maxHitPoints == other.maxHitPoints &&
                   Mathf.Abs(timeWithoutMove - other.timeWithoutMove) <= 0.0001 &&
                   Mathf.Abs(speedThreshold - other.speedThreshold) <= 0.0001;
        }
    }
}
