using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CheatEndZocRound.
	/// Implements the <see cref="INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class CheatEndZocRound : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// Same layout as CheatEndGame, a single int WinnerTeam. Recycle leaves it as it is, so set
		/// it after Get.
		/// </summary>
		[ThreadStatic] private static Stack<CheatEndZocRound> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CheatEndZocRound" />. </returns>
		public static CheatEndZocRound Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CheatEndZocRound()
		{}

		/// <summary>
		/// Gets the winner team.
		/// </summary>
		/// <value> The winner team. </value>
		public int WinnerTeam { get; set; }

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="CheatEndZocRound" />. </returns>
		public CheatEndZocRound Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			instance.WinnerTeam = WinnerTeam;

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Exactly one int is read, and WriteTo writes the same one.
		/// </summary>
		public void ReadFrom(IDataReader reader)
		{
			WinnerTeam = reader.ReadInt();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteInt(WinnerTeam);
		}

		/// <summary>
		/// The guard keeps a double Recycle from putting this instance on the stack twice and
		/// giving it to two callers at once.
		/// </summary>
		public void Recycle()
		{
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CheatEndZocRound GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CheatEndZocRound>());
			return pool.Count > 0 ? pool.Pop() : new CheatEndZocRound();
		}

		private static void ReturnToPool(CheatEndZocRound obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
