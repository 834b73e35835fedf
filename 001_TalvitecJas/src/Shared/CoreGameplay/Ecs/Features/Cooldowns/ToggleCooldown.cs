/*
 * Holds the replicated state and configuration of a toggle cooldown. ToggleCooldownComponent keeps
 * two expire times and reads, writes, copies and compares them with a 0.0001 tolerance.
 * ToggleCooldownStateComponent is a bool flag, isToggleCooldownState on entities, which
 * CooldownActivationVisitor reads and flips on each use. ToggleCooldownDescription holds the
 * readonly enable and disable times and serializes them in the same order both ways.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    [Client]
    [Server]
    public class ToggleCooldownComponent : IReplicationComponent
    {
        public float timeToExpireOnEnable;
        public float timeToExpireOnDisable;

        public void ReadFrom(IDataReader reader)
        {
            timeToExpireOnEnable = reader.ReadFloat();
            timeToExpireOnDisable = reader.ReadFloat();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(timeToExpireOnEnable);
            writer.WriteFloat(timeToExpireOnDisable);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var toggleCooldown = (ToggleCooldownComponent) component;
            toggleCooldown.timeToExpireOnEnable = timeToExpireOnEnable;
            toggleCooldown.timeToExpireOnDisable = timeToExpireOnDisable;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var toggleCooldown = (ToggleCooldownComponent) component;
            // The tolerance is inclusive: a difference of exactly 0.0001 still counts as equal.
            return Mathf.Abs(timeToExpireOnEnable - toggleCooldown.timeToExpireOnEnable) <= 0.0001
                   && Mathf.Abs(timeToExpireOnDisable - toggleCooldown.timeToExpireOnDisable) <= 0.0001;
        }
    }

    [Client]
    [Server]
    public class ToggleCooldownStateComponent : BoolRIComponentBase<ToggleCooldownStateComponent>
    {
    }
    
    public sealed class ToggleCooldownDescription : ICooldownDescription
    {
        public readonly float CooldownTimeOnEnable;
        public readonly float CooldownTimeOnDisable;

        public ToggleCooldownDescription(float cooldownTimeOnEnable, float cooldownTimeOnDisable)
        {
            CooldownTimeOnEnable = cooldownTimeOnEnable;
            CooldownTimeOnDisable = cooldownTimeOnDisable;
        }

        /// <summary>
        /// The smaller of the two times; for example, enable 1 and disable 5 gives 1.
        /// </summary>
        public float MinCooldown => Mathf.Min(CooldownTimeOnDisable, CooldownTimeOnEnable);

        public T Accept<T>(ICooldownDescriptionVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// The enable time is read first, matching Write.
        /// </summary>
        public static ToggleCooldownDescription Read(IDataReader reader)
        {
            float cooldownTimeOnEnable = reader.ReadFloat();
            float cooldownTimeOnDisable = reader.ReadFloat();

            return new ToggleCooldownDescription(cooldownTimeOnEnable, cooldownTimeOnDisable);
        }

        public void Write(IDataWriter writer)
        {
            writer.WriteFloat(CooldownTimeOnEnable);
            writer.WriteFloat(CooldownTimeOnDisable);
        }
    }
}
