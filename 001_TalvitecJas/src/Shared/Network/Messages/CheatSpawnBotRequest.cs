/*
 * Carries a request to spawn a bot: a character description, a list of weapons, an optional
 * position, a name and a team byte, serialized in that field order. Instances come from a
 * per-thread pool through Get or Clone and go back through Recycle. Recycle also recycles the
 * nested CharacterDescription, CharacterWeapon and NetVector3 objects. It leaves the weapon list
 * empty but allocated, so the next ReadFrom or Clone fills it from scratch.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;


namespace Talvitec.Jas.Shared.Network.Messages
{
	/// <summary>
	/// Class CheatSpawnBotRequest.
	/// Implements the <see cref="INetworkMessage" />
	/// Implements the <see cref="IRecyclable" />
	/// </summary>
	/// <seealso cref="INetworkMessage" />
	/// <seealso cref="IRecyclable" />
	public sealed class CheatSpawnBotRequest : INetworkMessage, IRecyclable
	{
		/// <summary>
		/// Each thread has its own stack, created lazily by GetMessageFromPool. An instance
		/// recycled on a thread that never fetched one finds a null pool and is not kept.
		/// </summary>
		[ThreadStatic] private static Stack<CheatSpawnBotRequest> _pool;
		/// <summary>
		/// Guards Recycle so a second call on the same instance cannot push it onto the pool twice;
		/// Get and Clone clear it.
		/// </summary>
		private bool _recycled;

		/// <summary> Get a pooled instance. </summary>
		/// <returns> The <see cref="CheatSpawnBotRequest" />. </returns>
		public static CheatSpawnBotRequest Get()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			return instance;
		}

		private CheatSpawnBotRequest()
		{}

		/// <summary>
		/// Gets the character.
		/// </summary>
		/// <value> The character. </value>
		public CharacterDescription Character { get; set; }

		/// <summary>
		/// Gets the character weapon.
		/// </summary>
		/// <value> The character weapon. </value>
		public List<CharacterWeapon> CharacterWeapon { get; set; }

		/// <summary>
		/// Gets the character position.
		/// </summary>
		/// <value> The character position. </value>
		public Maybe<NetVector3> CharacterPosition { get; set; }

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value> The name. </value>
		public string Name { get; set; }

		/// <summary>
		/// Gets the bot team.
		/// </summary>
		/// <value> The bot team. </value>
		public byte BotTeam { get; set; }

		/// <summary>
		/// Return the clone of object.
		/// </summary>
		/// <returns> The <see cref="CheatSpawnBotRequest" />. </returns>
		public CheatSpawnBotRequest Clone()
		{
			var instance = GetMessageFromPool();
			instance._recycled = false;
			
			// A pooled instance comes back with Character set to null by Recycle, so skipping this
			// branch leaves the clone's Character null as well.
			if (Character != null)
			{
				instance.Character = Character.Clone();
			}

			if (CharacterWeapon == null)
			{
				instance.CharacterWeapon = null;
			}
			else
			{
				// Recycle leaves the list empty rather than null, so cloned items are appended to
				// an empty list; null entries stay null in the copy.
				if (instance.CharacterWeapon == null)
				{
					instance.CharacterWeapon = new List<CharacterWeapon>();
				}
				foreach (var listItem in CharacterWeapon)
				{
					var listItemInstance = default(CharacterWeapon);
					if (listItem != null)
					{
						listItemInstance = listItem.Clone();
					}
					instance.CharacterWeapon.Add(listItemInstance);
				}
			}

			// None stays None, and Some(null) is copied as Some(null) rather than turned into
			// None.
			NetVector3 CharacterPositionSome;
			if (!CharacterPosition.TryGet(out CharacterPositionSome))
			{
				instance.CharacterPosition = Maybe<NetVector3>.None;
			}
			else
			{
				NetVector3 CharacterPositionInstance = null;
				if (CharacterPositionSome != null)
				{
					CharacterPositionInstance = CharacterPositionSome.Clone();
				}
				instance.CharacterPosition = Maybe<NetVector3>.Some(CharacterPositionInstance);
			}

			instance.Name = Name;
			instance.BotTeam = BotTeam;

			return instance;
		}

		INetworkObject INetworkObject.Clone()
		{
			return Clone();
		}

		public void ReadFrom(IDataReader reader)
		{
			// Reuses an attached CharacterDescription or takes one from its pool; the fields read
			// below must follow the exact order WriteTo writes them.
			var character = Character;
			if (character == null)
			{
				character = CharacterDescription.Get();
			}
			character.ReadFrom(reader);
			Character = character;
			// Items are appended, so the list must be empty beforehand, as Recycle leaves it. A
			// count of 3 reads three CharacterWeapon records in turn; a count of zero or less
			// reads none.
			var characterWeapon = CharacterWeapon ?? new List<CharacterWeapon>();
			for (int characterWeaponCount = reader.ReadInt(), characterWeaponIndex = 0; characterWeaponIndex < characterWeaponCount; characterWeaponIndex++)
			{
				var characterWeaponInstance = default(CharacterWeapon);
				if (characterWeaponInstance == null)
				{
					characterWeaponInstance = Talvitec.Jas.Shared.Network.Messages.CharacterWeapon.Get();
				}
				characterWeaponInstance.ReadFrom(reader);
				characterWeapon.Add(characterWeaponInstance);
			}
			CharacterWeapon = characterWeapon;
			var characterPosition = CharacterPosition;
			// A presence flag precedes the optional position: false means no vector bytes follow.
			if (reader.ReadBool())
			{
				NetVector3 characterPositionValue = null;
				if (characterPositionValue == null)
				{
					characterPositionValue = NetVector3.Get();
				}
				characterPositionValue.ReadFrom(reader);
				characterPosition = Maybe<NetVector3>.Some(characterPositionValue);
			}
			else
			{
				characterPosition = Maybe<NetVector3>.None;
			}
			CharacterPosition = characterPosition;
			Name = reader.ReadString();
			BotTeam = reader.ReadByte();
		}

		public void WriteTo(IDataWriter writer)
		{
			// Expects Character to be set. The layout is description, weapon count and items,
			// presence flag with optional vector, name, then team byte.
			Character.WriteTo(writer);
			// A null weapon list is written as count 0, so the reader ends up with an empty list.
			var characterWeapon = CharacterWeapon ?? new List<CharacterWeapon>();
			writer.WriteInt(characterWeapon.Count);
			foreach (var characterWeaponItem in characterWeapon)
			{
				characterWeaponItem.WriteTo(writer);
			}
			var characterPosition = CharacterPosition;
			NetVector3 characterPositionValue;
			if (!characterPosition.TryGet(out characterPositionValue))
			{
				writer.WriteBool(false);
			}
			else
			{
				writer.WriteBool(true);
				characterPositionValue.WriteTo(writer);
			}
			writer.WriteString(Name);
			writer.WriteByte(BotTeam);
		}

		public void Recycle()
		{
			if (_recycled)
				return;

			// Nested objects go back to their own pools before this one, and references are
			// cleared so a later user of this instance cannot reach them.
			var character = Character;
			if (character != null)
			{
				character.Recycle();
				character = null;
			}
			Character = character;

			// Items are recycled, then the list is cleared and kept for reuse.
			var characterWeapon = CharacterWeapon ?? new List<CharacterWeapon>();
			foreach(var characterWeaponItem in characterWeapon)
			{
				(characterWeaponItem as IRecyclable)?.Recycle();
			}
			characterWeapon.Clear();
			CharacterWeapon = characterWeapon;

			var characterPosition = CharacterPosition;
			NetVector3 characterPositionSome;
			if (characterPosition.TryGet(out characterPositionSome) && characterPositionSome != null)
			{
				characterPositionSome.Recycle();
				characterPositionSome = null;
			}
			// Position is reset to None whether or not a vector was present.
			characterPosition = Maybe<NetVector3>.None;
			CharacterPosition = characterPosition;

			ReturnToPool(this);
			_recycled = true;
		}
		
		private static CheatSpawnBotRequest GetMessageFromPool()
		{
			var pool = _pool ?? (_pool = new Stack<CheatSpawnBotRequest>());
			return pool.Count > 0 ? pool.Pop() : new CheatSpawnBotRequest();
		}

		private static void ReturnToPool(CheatSpawnBotRequest obj)
		{
			var pool = _pool;
			// Pushes only while the stack holds at most 100 entries, so it can reach 101; beyond
			// that the instance is left to the garbage collector.
			if (pool != null && pool.Count <= 100)
				pool.Push(obj);
		}
	}
}
