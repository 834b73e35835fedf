/*
 * Replicated component that carries a shield's settings as raw bytes. On the wire it is an int
 * count followed by that many bytes.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Shield
{
	[Server]
	[Client]
	public class ShieldAbilitySettingsComponent : ReplicationImmutableComponentBase<ShieldAbilitySettingsComponent>
	{
		public List<byte> settingsBuffer;

		public override void ReadFrom(IDataReader reader)
		{
			// The list is created lazily and cleared before reading, so a reused component never
			// keeps bytes from an earlier read.
			if (settingsBuffer == null)
			{
				settingsBuffer = new List<byte>();
			}
			
			settingsBuffer.Clear();

			var size = reader.ReadInt();
			for (int i = 0; i < size; i++)
			{
				settingsBuffer.Add(reader.ReadByte());
			}
		}

		public override void WriteTo(IDataWriter writer)
		{
			writer.WriteInt(settingsBuffer.Count);
			foreach (var b in settingsBuffer)
			{
				writer.WriteByte(b);
			}
		}

		public override void CopyTo(ShieldAbilitySettingsComponent component)
		{
			// CopyTo replaces the target's contents instead of appending, and the target gets its
			// own list.
			if (component.settingsBuffer == null)
			{
				component.settingsBuffer = new List<byte>();
			}
			
			component.settingsBuffer.Clear();
			component.settingsBuffer.AddRange(settingsBuffer);
		}
	}
}
