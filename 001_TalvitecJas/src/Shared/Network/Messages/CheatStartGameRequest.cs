using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CheatStartGameRequest.
	/// Implements the <see cref="INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class CheatStartGameRequest : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// A single bool flag. Recycle does not reset StartGame, so an instance from Get may still
		/// say true from its last use.
		/// </summary>
		[ThreadStatic] private static Stack<CheatStartGameRequest> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CheatStartGameRequest" />. </returns>
		public static CheatStartGameRequest Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CheatStartGameRequest()
		{}

		/// <summary>
		/// Gets the start game.
		/// </summary>
		/// <value> The start game. </value>
		public bool StartGame { get; set; }

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="CheatStartGameRequest" />. </returns>
		public CheatStartGameRequest Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			instance.StartGame = StartGame;

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// The payload is one bool, and WriteTo writes the same one.
		/// </summary>
		public void ReadFrom(IDataReader reader)
		{
			StartGame = reader.ReadBool();
		}

		public void WriteTo(IDataWriter writer)
		{
			writer.WriteBool(StartGame);
		}

		/// <summary>
		/// The guard keeps one instance from entering the pool twice.
		/// </summary>
		public void Recycle()
		{
			if (_recycled)
				return;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CheatStartGameRequest GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CheatStartGameRequest>());
			return pool.Count > 0 ? pool.Pop() : new CheatStartGameRequest();
		}

		private static void ReturnToPool(CheatStartGameRequest obj)
		{
			var pool = _pool;
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
