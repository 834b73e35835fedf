using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class DestroyAllBots.
	/// Implements the <see cref="INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class DestroyAllBots : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// This message has no fields, so ReadFrom and WriteTo touch no data, and any pooled
		/// instance can stand in for another.
		/// </summary>
		[ThreadStatic] private static Stack<DestroyAllBots> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="DestroyAllBots" />. </returns>
		public static DestroyAllBots Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private DestroyAllBots()
		{}

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="DestroyAllBots" />. </returns>
		public DestroyAllBots Clone()
		{
			// There is nothing to copy; the clone is just another pooled instance.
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
			// The guard keeps this instance from being pushed onto the pool twice.
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static DestroyAllBots GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<DestroyAllBots>());
			return pool.Count > 0 ? pool.Pop() : new DestroyAllBots();
		}

		private static void ReturnToPool(DestroyAllBots obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
