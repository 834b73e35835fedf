/*
 * Holds a server address and port as an immutable value with structural equality, printed as
 * "address:port". The address goes through Ensure.NotBlank; the port is stored as given.
 */
using System;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public class GameServer: IEquatable<GameServer>
    {
        public readonly string Address;
        public readonly int Port;

        public GameServer(string address, int port)
        {
            Address = Ensure.NotBlank(address, nameof(address));
            Port = port;
        }
        
        public override string ToString()
        {
            return $"{Address}:{Port}";
        }

        public bool Equals(GameServer other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Address == other.Address && Port == other.Port;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a plain GameServer with the same address and port.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((GameServer) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the address hash times 397 with the port; unchecked lets the
                // multiplication wrap instead of throwing.
                return (Address.GetHashCode() * 397) ^ Port;
            }
        }

        public static bool operator ==(GameServer left, GameServer right)
        {
            // object.Equals returns true for two nulls and false for one null, and otherwise calls
            // the override.
            return Equals(left, right);
        }

        public static bool operator !=(GameServer left, GameServer right)
        {
            return !Equals(left, right);
        }
    }
}
