/*
 * Holds a running single-timer cooldown and its configuration. SimpleCooldownComponent carries the
 * remaining and full seconds, with replication read, write, copy and compare.
 * SimpleCooldownDescription holds one readonly time, dispatches to visitors and writes only that
 * float.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Jas.Shared.Utils;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Cooldowns
{
    [Client]
    [Server]
    public class SimpleCooldownComponent : IReplicationComponent
    {
        public float currentTime; //< in seconds
        public float fullTime; //< in seconds

        public void ReadFrom(IDataReader reader)
        {
            currentTime = reader.ReadFloat();
            fullTime = reader.ReadFloat();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(currentTime);
            writer.WriteFloat(fullTime);
        }

        public void CopyTo(IReplicationComponent component)
        {
            var simpleCooldown = (SimpleCooldownComponent) component;
            simpleCooldown.currentTime = currentTime;
            simpleCooldown.fullTime = fullTime;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            var simpleCooldown = (SimpleCooldownComponent) component;
            // currentTime uses AlmostEqual's default tolerance, while fullTime uses an explicit
            // 0.01.
            return simpleCooldown.currentTime.AlmostEqual(currentTime) && simpleCooldown.fullTime.AlmostEqual(fullTime, 0.01f);
        }
    }


    public sealed class SimpleCooldownDescription : ICooldownDescription
    {
        public readonly float CooldownTime;

        public SimpleCooldownDescription(float cooldownTime)
        {
            CooldownTime = cooldownTime;
        }

        /// <summary>
        /// The only configured time, so it is also the minimum.
        /// </summary>
        public float MinCooldown => CooldownTime;

        public T Accept<T>(ICooldownDescriptionVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Reads the single float that Write emits.
        /// </summary>
        public static SimpleCooldownDescription Read(IDataReader reader)
        {
            float cooldownTime = reader.ReadFloat();
            return new SimpleCooldownDescription(cooldownTime);
        }

        public void Write(IDataWriter writer)
        {
            writer.WriteFloat(CooldownTime);
        }
    }
}
