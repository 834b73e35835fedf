/*
 * Replicated holder of DotEffectSettings, present on both server and client. It serialises the
 * four settings fields in a fixed order: kind, amount, tick, duration. ReadFrom rebuilds a new
 * settings object from that same order.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage.Dots
{
    [Server]
    [Client]
    public class DotEffectSettingsComponent : IReplicationComponent, IComponent
    {
        public DotEffectSettings settings;

        public void ReadFrom(IDataReader reader)
        {
            // C# evaluates arguments left to right, so the reads happen in the order WriteTo wrote
            // the values.
            settings = new DotEffectSettings((DamageKind)reader.ReadUInt(), reader.ReadUInt(), reader.ReadFloat(), reader.ReadFloat());
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt((uint)settings.DamageKind);
            writer.WriteUInt(settings.DamageAmount);
            writer.WriteFloat(settings.Tick);
            writer.WriteFloat(settings.Duration);
        }

        /// <summary>
        /// Shares the same settings reference rather than copying it; the settings type has only
        /// readonly fields.
        /// </summary>
        public void CopyTo(IReplicationComponent component)
        {
            ((DotEffectSettingsComponent)component).settings = settings;
        }

        public bool EqualsTo(IReplicationComponent component)
        {
            // Static object.Equals returns true when both are null, false when only one is, and
            // otherwise uses the 0.001 float tolerance of DotEffectSettings.
            return Equals(((DotEffectSettingsComponent)component).settings, settings);
        }
    }
}
