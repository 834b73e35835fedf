/*
 * Wraps a lobby's string id as a value type whose equality and hashing follow the string, so two
 * instances with equal text match as dictionary keys.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Lobby
{
	public readonly struct LobbyId : IEquatable<LobbyId>
	{
		public readonly string Value;

		public LobbyId(string value)
		{
			Value = Ensure.NotBlank(value, nameof(value));
		}

		public bool Equals(LobbyId other)
		{
			// String == compares ordinally, so ids that differ only in case are distinct.
			return Value == other.Value;
		}

		public override bool Equals(object obj)
		{
			return obj is LobbyId other && Equals(other);
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public static bool operator ==(LobbyId left, LobbyId right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(LobbyId left, LobbyId right)
		{
			return !left.Equals(right);
		}

		public override string ToString()
		{
			return Value;
		}
	}
}
