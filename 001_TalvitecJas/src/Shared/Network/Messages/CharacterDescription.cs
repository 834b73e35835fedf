using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CharacterDescription.
	/// Implements the <see cref="Network.INetworkObject" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="Network.INetworkObject" />
	/// <seealso cref="IRecyclable" />
	public sealed class CharacterDescription : INetworkObject, IRecyclable
	{
		[ThreadStatic] private static Stack<CharacterDescription> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CharacterDescription" />. </returns>
		public static CharacterDescription Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CharacterDescription()
		{}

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
		/// Id is a string, so sharing the reference with the clone is enough; strings cannot
		/// change.
		/// </summary>
		public CharacterDescription Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			instance.Id = Id;
			instance.Level = Level;

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Wire order is the id string, then the int level. WriteTo keeps the same order.
		/// </summary>
		public void ReadFrom(IDataReader reader)
		{
			Id = reader.ReadString();
			Level = reader.ReadInt();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteString(Id);
			writer.WriteInt(Level);
		}

		/// <summary>
		/// Id and Level are not reset. An instance from Get may hold the last user's values until
		/// they are set or read.
		/// </summary>
		public void Recycle()
		{
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CharacterDescription GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CharacterDescription>());
			return pool.Count > 0 ? pool.Pop() : new CharacterDescription();
		}

		private static void ReturnToPool(CharacterDescription obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
