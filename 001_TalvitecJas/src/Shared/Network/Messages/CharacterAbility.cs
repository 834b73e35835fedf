using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CharacterAbility.
	/// Implements the <see cref="Network.INetworkObject" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="Network.INetworkObject" />
	/// <seealso cref="IRecyclable" />
	public sealed class CharacterAbility : INetworkObject, IRecyclable
	{
		[ThreadStatic] private static Stack<CharacterAbility> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CharacterAbility" />. </returns>
		public static CharacterAbility Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CharacterAbility()
		{}

		/// <summary>
		/// Gets the slot.
		/// </summary>
		/// <value> The slot. </value>
		public uint Slot { get; set; }

		/// <summary>
		/// Gets the ability identifier.
		/// </summary>
		/// <value> The ability identifier. </value>
		public string AbilityId { get; set; }

		/// <summary>
		/// Gets the type of the ability.
		/// </summary>
		/// <value> The type of the ability. </value>
		public uint AbilityType { get; set; }

		/// <summary>
		/// Gets the cooldown data.
		/// </summary>
		/// <value> The cooldown data. </value>
		public List<byte> CooldownData { get; set; }

		/// <summary>
		/// Gets the settings data.
		/// </summary>
		/// <value> The settings data. </value>
		public List<byte> SettingsData { get; set; }

		public CharacterAbility Clone()
		{
			// A pooled instance's lists were emptied by Recycle, so AddRange makes an exact copy
			// and does not append to old bytes. The clone gets its own lists, never the source's.
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			instance.Slot = Slot;
			instance.AbilityId = AbilityId;
			instance.AbilityType = AbilityType;

			if (CooldownData == null)
			{
				instance.CooldownData = null;
			}
			else
			{
				if (instance.CooldownData == null)
				{
					instance.CooldownData = new List<byte>();
				}
				instance.CooldownData.AddRange(CooldownData);
			}

			if (SettingsData == null)
			{
				instance.SettingsData = null;
			}
			else
			{
				if (instance.SettingsData == null)
				{
					instance.SettingsData = new List<byte>();
				}
				instance.SettingsData.AddRange(SettingsData);
			}

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Wire order is slot, ability id, ability type, then each byte list as an int count
		/// followed by that many bytes. A count of zero or less reads no bytes.
		/// </summary>
		public void ReadFrom(IDataReader reader)
		{
			Slot = reader.ReadUInt();
			AbilityId = reader.ReadString();
			AbilityType = reader.ReadUInt();
			// Bytes are appended, so the list must start empty. Recycle clears it, and a new
			// instance has no list yet.
			var cooldownData = CooldownData ?? new List<byte>();
			for (int cooldownDataCount = reader.ReadInt(), cooldownDataIndex = 0; cooldownDataIndex < cooldownDataCount; cooldownDataIndex++)
			{
				cooldownData.Add(reader.ReadByte());
			}
			CooldownData = cooldownData;
			var settingsData = SettingsData ?? new List<byte>();
			for (int settingsDataCount = reader.ReadInt(), settingsDataIndex = 0; settingsDataIndex < settingsDataCount; settingsDataIndex++)
			{
				settingsData.Add(reader.ReadByte());
			}
			SettingsData = settingsData;
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteUInt(Slot);
			writer.WriteString(AbilityId);
			writer.WriteUInt(AbilityType);
			// A null list is written as count 0, so it reads back as an empty list, not as null.
			var cooldownData = CooldownData ?? new List<byte>();
			writer.WriteInt(cooldownData.Count);
			foreach (var cooldownDataItem in cooldownData)
			{
				writer.WriteByte(cooldownDataItem);
			}
			var settingsData = SettingsData ?? new List<byte>();
			writer.WriteInt(settingsData.Count);
			foreach (var settingsDataItem in settingsData)
			{
				writer.WriteByte(settingsDataItem);
			}
		}

		public void Recycle()
		{
			if (_recycled)
				return;

			// A null list is replaced by an empty one, so after recycling both lists are always
			// non-null and empty. Slot, AbilityId and AbilityType keep their old values.
			var cooldownData = CooldownData ?? new List<byte>();
			cooldownData.Clear();
			CooldownData = cooldownData;

			var settingsData = SettingsData ?? new List<byte>();
			settingsData.Clear();
			SettingsData = settingsData;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CharacterAbility GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CharacterAbility>());
			return pool.Count > 0 ? pool.Pop() : new CharacterAbility();
		}

		private static void ReturnToPool(CharacterAbility obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
