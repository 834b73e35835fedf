using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CheatReduceHealth.
	/// Implements the <see cref="INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class CheatReduceHealth : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// EntityId and Amount are both signed ints, and nothing here limits Amount to positive
		/// values. Recycle does not reset either one.
		/// </summary>
		[ThreadStatic] private static Stack<CheatReduceHealth> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CheatReduceHealth" />. </returns>
		public static CheatReduceHealth Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CheatReduceHealth()
		{}

		/// <summary>
		/// Gets the entity identifier.
		/// </summary>
		/// <value> The entity identifier. </value>
		public int EntityId { get; set; }

		/// <summary>
		/// Gets the amount.
		/// </summary>
		/// <value> The amount. </value>
		public int Amount { get; set; }

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="CheatReduceHealth" />. </returns>
		public CheatReduceHealth Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			instance.EntityId = EntityId;
			instance.Amount = Amount;

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// The entity id is read before the amount. Swapping the order here or in WriteTo alone
		/// would exchange the two values on the other side.
		/// </summary>
		public void ReadFrom(IDataReader reader)
		{
			EntityId = reader.ReadInt();
			Amount = reader.ReadInt();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteInt(EntityId);
			writer.WriteInt(Amount);
		}

		public void Recycle()
		{
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CheatReduceHealth GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CheatReduceHealth>());
			return pool.Count > 0 ? pool.Pop() : new CheatReduceHealth();
		}

		private static void ReturnToPool(CheatReduceHealth obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
