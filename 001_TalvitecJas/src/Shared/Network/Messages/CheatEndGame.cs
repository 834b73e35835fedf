using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CheatEndGame.
	/// Implements the <see cref="INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class CheatEndGame : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// Carries one int, the winning team. Recycle does not reset WinnerTeam, so an instance
		/// from Get may still hold the previous value.
		/// </summary>
		[ThreadStatic] private static Stack<CheatEndGame> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CheatEndGame" />. </returns>
		public static CheatEndGame Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CheatEndGame()
		{}

		/// <summary>
		/// Gets the winner team.
		/// </summary>
		/// <value> The winner team. </value>
		public int WinnerTeam { get; set; }

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="CheatEndGame" />. </returns>
		public CheatEndGame Clone()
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
		/// The payload is exactly one int, and WriteTo must stay in step with it.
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
		/// The flag stops a second Recycle from pushing the same instance twice, which would hand
		/// it to two callers of Get.
		/// </summary>
		public void Recycle()
		{
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CheatEndGame GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CheatEndGame>());
			return pool.Count > 0 ? pool.Pop() : new CheatEndGame();
		}

		private static void ReturnToPool(CheatEndGame obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
