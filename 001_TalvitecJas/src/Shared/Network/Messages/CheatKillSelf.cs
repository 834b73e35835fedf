using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CheatKillSelf.
	/// Implements the <see cref="Network.INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="Network.INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class CheatKillSelf : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// This message has no fields. Reading and writing touch no data, and every instance is
		/// interchangeable.
		/// </summary>
		[ThreadStatic] private static Stack<CheatKillSelf> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CheatKillSelf" />. </returns>
		public static CheatKillSelf Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CheatKillSelf()
		{}

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="CheatKillSelf" />. </returns>
		public CheatKillSelf Clone()
		{
			// With no state to copy, a clone is just another pooled instance.
			var instance = GetMessageFromPool();
			instance._recycled = false;
			

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		public void ReadFrom(IDataReader reader)
		{
		}

		public void WriteTo(IDataWriter writer)
		{
		}

		public void Recycle()
		{
			// Still guarded, so one instance is never on the pool stack twice.
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CheatKillSelf GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CheatKillSelf>());
			return pool.Count > 0 ? pool.Pop() : new CheatKillSelf();
		}

		private static void ReturnToPool(CheatKillSelf obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
