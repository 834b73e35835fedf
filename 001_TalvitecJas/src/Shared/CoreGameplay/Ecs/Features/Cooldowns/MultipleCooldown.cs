/*
 * Holds the live per-charge timers and delay of a multiple cooldown, and its immutable
 * configuration. MultipleCooldownComponent reads, writes, copies and compares its list and delay
 * for replication, within a 0.0001 tolerance. MultipleCooldownDescription carries the time, stack
 * size, delay and sequential flag, and its Read/Write use the same order in both directions.
 * CooldownDescriptionComponent uses that order.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    [Client]
    [Server]
    public class MultipleCooldownComponent : IReplicationComponent
    {
        /// <summary>
        /// Ordered by cooldown end time
        /// </summary>
        public List<float> timeToExpire;
        /// <summary>
        /// Counted down to zero by CooldownSystem; while it stays above 0.01,
        /// IsRestrictedWithCooldown blocks use.
        /// </summary>
        public float delay;

        public void ReadFrom(IDataReader reader)
        {
            // Format: an int count, that many floats, then the delay float.
            int count = reader.ReadInt();
            // The existing list is reused and cleared, so ReadFrom replaces its contents instead
            // of appending.
            timeToExpire ??= new List<float>();
            timeToExpire.Clear();
            for (int i = 0; i < count; i++)
            {
                timeToExpire.Add(reader.ReadFloat());
            }

            delay = reader.ReadFloat();
        }

        public void WriteTo(IDataWriter writer)
        {
            // Expects timeToExpire to be set.
            writer.WriteInt(timeToExpire.Count);
            foreach (float value in timeToExpire)
            {
                writer.WriteFloat(value);
            }

            writer.WriteFloat(delay);
        }

        public void CopyTo(IReplicationComponent component)
        {
            // The cast throws if the other component is a different type.
            var multipleCooldown = (MultipleCooldownComponent) component;
            multipleCooldown.delay = delay;
            // The target keeps its own list and gets copies of the values, so the two components
            // never share a list.
            multipleCooldown.timeToExpire ??= new List<float>();
            multipleCooldown.timeToExpire.Clear();
            // A null or empty source leaves the target with an empty list.
            if (timeToExpire != null && timeToExpire.Count > 0)
            {
                multipleCooldown.timeToExpire.AddRange(timeToExpire);
            }
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var multipleCooldown = (MultipleCooldownComponent) component;
            if (Mathf.Abs(delay - multipleCooldown.delay) > 0.0001) return false;
            // Both null counts as equal, but null against an empty list does not.
            if (timeToExpire == null && multipleCooldown.timeToExpire == null) return true;
            if (timeToExpire == null || multipleCooldown.timeToExpire == null) return false;
            if (timeToExpire.Count != multipleCooldown.timeToExpire.Count) return false;
            // Compared element by element, so the same values in a different order count as
            // unequal.
            for (int i = 0; i < timeToExpire.Count; i++)
            {
                if (Mathf.Abs(timeToExpire[i] - multipleCooldown.timeToExpire[i]) > 0.0001) return false;
            }
            return true;
        }
    }

    public sealed class MultipleCooldownDescription : ICooldownDescription
    {
        public readonly float CooldownTime;
        public readonly int StackSize;
        public readonly float Delay;
        public readonly bool IsSequential;

        public MultipleCooldownDescription(float cooldownTime, int stackSize, float delay, bool isSequential)
        {
            CooldownTime = cooldownTime;
            StackSize = stackSize;
            Delay = delay;
            IsSequential = isSequential;
        }

        /// <summary>
        /// The same value as CooldownTime.
        /// </summary>
        public float MinCooldown => CooldownTime;

        public T Accept<T>(ICooldownDescriptionVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public static MultipleCooldownDescription Read(IDataReader reader)
        {
            float cooldownTime = reader.ReadFloat();
            int stackSize = reader.ReadInt();
            float delay = reader.ReadFloat();
            bool isSequential = reader.ReadBool();
            
            return new MultipleCooldownDescription(cooldownTime, stackSize, delay, isSequential);
        }

        public void Write(IDataWriter writer)
        {
            writer.WriteFloat(CooldownTime);
            writer.WriteInt(StackSize);
            writer.WriteFloat(Delay);
            writer.WriteBool(IsSequential);
        }
    }
}
