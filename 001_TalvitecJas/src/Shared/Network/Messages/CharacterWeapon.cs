using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CharacterWeapon.
	/// Implements the <see cref="Network.INetworkObject" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="Network.INetworkObject" />
	/// <seealso cref="IRecyclable" />
	public sealed class CharacterWeapon : INetworkObject, IRecyclable
	{
		[ThreadStatic] private static Stack<CharacterWeapon> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CharacterWeapon" />. </returns>
		public static CharacterWeapon Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CharacterWeapon()
		{}

		/// <summary>
		/// Gets the slot.
		/// </summary>
		/// <value> The slot. </value>
		public uint Slot { get; set; }

		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value> The identifier. </value>
		public string Id { get; set; }

		/// <summary>
		/// Gets the level.
		/// </summary>
		/// <value> The level. </value>
		public int Level { get; set; }

		/// <summary>
		/// Every field is a value type or an immutable string, so a field-by-field copy is a full
		/// copy.
		/// </summary>
		public CharacterWeapon Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			instance.Slot = Slot;
			instance.Id = Id;
			instance.Level = Level;

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Wire order is the uint slot, the id string, then the int level. CheatSpawnBotRequest
		/// writes weapons back to back in this layout, so a change here changes that message too.
		/// </summary>
		public void ReadFrom(IDataReader reader)
		{
			Slot = reader.ReadUInt();
			Id = reader.ReadString();
			Level = reader.ReadInt();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteUInt(Slot);
			writer.WriteString(Id);
			writer.WriteInt(Level);
		}

		/// <summary>
		/// Slot, Id and Level survive recycling. A caller of Get must set or read all three.
		/// </summary>
		public void Recycle()
		{
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CharacterWeapon GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CharacterWeapon>());
			return pool.Count > 0 ? pool.Pop() : new CharacterWeapon();
		}

		private static void ReturnToPool(CharacterWeapon obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
