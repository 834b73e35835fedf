/*
 * Holds a list of MessageMapEntry records and sends it as a count followed by each entry, drawing
 * instances from a per-thread pool. ReadFrom appends pooled entries to the current list. WriteTo
 * writes a null list as an empty one. Recycle returns each entry and this instance to their pools,
 * keeping the emptied list for the next use.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class ClientConnectedResponse.
	/// Implements the <see cref="INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class ClientConnectedResponse : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// Per-thread stack filled by Recycle and drained by Get and Clone.
		/// </summary>
		[ThreadStatic] private static Stack<ClientConnectedResponse> _pool;
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="ClientConnectedResponse" />. </returns>
		public static ClientConnectedResponse Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private ClientConnectedResponse()
		{}

		/// <summary>
		/// Gets the message map.
		/// </summary>
		/// <value> The message map. </value>
		public List<MessageMapEntry> MessageMap { get; set; }

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="ClientConnectedResponse" />. </returns>
		public ClientConnectedResponse Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			

			// A null map stays null in the copy. Otherwise each entry is cloned, with null entries
			// kept as null, and appended to the list Recycle left empty.
			if (MessageMap == null)
			{
				instance.MessageMap = null;
			}
			else
			{
				if (instance.MessageMap == null)
				{
					instance.MessageMap = new List<MessageMapEntry>();
				}
				foreach (var listItem in MessageMap)
				{
					var listItemInstance = default(MessageMapEntry);
					if (listItem != null)
					{
						listItemInstance = listItem.Clone();
					}
					instance.MessageMap.Add(listItemInstance);
				}
			}

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		public void ReadFrom(IDataReader reader)
		{
			// Entries are added to whatever list is present, so it must be empty first. A count of
			// 2 reads two entries, each taken from MessageMapEntry's pool.
			var messageMap = MessageMap ?? new List<MessageMapEntry>();
			for (int messageMapCount = reader.ReadInt(), messageMapIndex = 0; messageMapIndex < messageMapCount; messageMapIndex++)
			{
				var messageMapInstance = default(MessageMapEntry);
				if (messageMapInstance == null)
				{
					messageMapInstance = MessageMapEntry.Get();
				}
				messageMapInstance.ReadFrom(reader);
				messageMap.Add(messageMapInstance);
			}
			MessageMap = messageMap;
		}

		public void WriteTo(IDataWriter writer)
		{
			// The count comes first so ReadFrom knows how many entries follow.
			var messageMap = MessageMap ?? new List<MessageMapEntry>();
			writer.WriteInt(messageMap.Count);
			foreach (var messageMapItem in messageMap)
			{
				messageMapItem.WriteTo(writer);
			}
		}

		public void Recycle()
		{
			if (_recycled)
				return;

			// Entries that implement IRecyclable go back to their pool before the list is cleared.
			var messageMap = MessageMap ?? new List<MessageMapEntry>();
			foreach(var messageMapItem in messageMap)
			{
				(messageMapItem as IRecyclable)?.Recycle();
			}
			messageMap.Clear();
			MessageMap = messageMap;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static ClientConnectedResponse GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<ClientConnectedResponse>());
			return pool.Count > 0 ? pool.Pop() : new ClientConnectedResponse();
		}

		private static void ReturnToPool(ClientConnectedResponse obj)
		{
			var pool = _pool;
			// Keeps at most 101 pooled instances per thread.
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
