using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class BotSpawnExtension.
	/// Implements the <see cref="Network.INetworkObject" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="Network.INetworkObject" />
	/// <seealso cref="IRecyclable" />
	public sealed class BotSpawnExtension : INetworkObject, IRecyclable
	{
		/// <summary>
		/// Each thread has its own pool because of ThreadStatic. An instance recycled on another
		/// thread joins that thread's pool, not the one it came from.
		/// </summary>
		[ThreadStatic] private static Stack<BotSpawnExtension> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="BotSpawnExtension" />. </returns>
		public static BotSpawnExtension Get()
		{
			var instance = GetMessageFromPool();
			// Cleared so that an instance taken from the pool, which Recycle left flagged, can be
			// recycled again.
			instance._recycled = false;
			return instance;
		}

		private BotSpawnExtension()
		{}

		/// <summary>
		/// Gets the actor identifier.
		/// </summary>
		/// <value> The actor identifier. </value>
		public uint ActorId { get; set; }

		/// <summary>
		/// Gets the spawn position.
		/// </summary>
		/// <value> The spawn position. </value>
		public NetVector3 SpawnPosition { get; set; }

		/// <summary>
		/// Gets the spawn direction.
		/// </summary>
		/// <value> The spawn direction. </value>
		public NetVector3 SpawnDirection { get; set; }

		public BotSpawnExtension Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			instance.ActorId = ActorId;

			if (SpawnPosition != null)
			{
				instance.SpawnPosition = SpawnPosition.Clone();
			}

			if (SpawnDirection != null)
			{
				instance.SpawnDirection = SpawnDirection.Clone();
			}

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Wire order is actor id, then position, then direction, and WriteTo must match it.
		/// Existing vectors are reused; missing ones come from the NetVector3 pool.
		/// </summary>
		public void ReadFrom(IDataReader reader)
		{
			ActorId = reader.ReadUInt();
			var spawnPosition = SpawnPosition;
			if (spawnPosition == null)
			{
				spawnPosition = NetVector3.Get();
			}
			spawnPosition.ReadFrom(reader);
			SpawnPosition = spawnPosition;
			var spawnDirection = SpawnDirection;
			if (spawnDirection == null)
			{
				spawnDirection = NetVector3.Get();
			}
			spawnDirection.ReadFrom(reader);
			SpawnDirection = spawnDirection;
		}

		/// <summary>
		/// Both vectors are written with no null check or presence flag.
		/// </summary>
		public void WriteTo(IDataWriter writer)
		{
			writer.WriteUInt(ActorId);
			SpawnPosition.WriteTo(writer);
			SpawnDirection.WriteTo(writer);
		}

		public void Recycle()
		{
			if (_recycled)
				return;

			// The vectors go back to their own pool and are cleared here, so the next user of this
			// instance never shares them with whoever takes them next.
			var spawnPosition = SpawnPosition;
			if (spawnPosition != null)
			{
				spawnPosition.Recycle();
				spawnPosition = null;
			}
			SpawnPosition = spawnPosition;

			var spawnDirection = SpawnDirection;
			if (spawnDirection != null)
			{
				spawnDirection.Recycle();
				spawnDirection = null;
			}
			SpawnDirection = spawnDirection;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static BotSpawnExtension GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<BotSpawnExtension>());
			return pool.Count > 0 ? pool.Pop() : new BotSpawnExtension();
		}

		private static void ReturnToPool(BotSpawnExtension obj)
		{
			var pool = _pool;
			// The push happens while Count is at most 100, so a pool holds at most 101 instances.
			// Extra instances, and those returned on a thread that never fetched one, are left to
			// the garbage collector.
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
