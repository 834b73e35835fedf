/*
 * Describes one member slot of a drop team as a pooled network object. It holds a slot number, a
 * character description, and lists of weapons and abilities. The wire form is a uint slot number,
 * the character's own fields, then two blocks of an int count followed by that many entries.
 * ReadFrom reuses the existing Character and lists where present and fills them from the pools.
 * Recycle does the reverse: it recycles the character and every list entry, sets Character to null
 * and empties both lists, then pushes this object onto the per-thread stack. Clone deep-copies the
 * character and each entry.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class NetDropTeamMember : INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<NetDropTeamMember> _pool;

        bool _recycled;

        public static NetDropTeamMember Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        NetDropTeamMember(){}

        public UInt32 SlotNumber { get; set; }
        /// <summary>
        /// This is written unconditionally by WriteTo, so it must be set before the member is
        /// serialized.
        /// </summary>
        public CharacterDescription Character { get; set; }
        public List<CharacterWeapon> CharacterWeapon { get; set; }
        public List<CharacterAbility> CharacterAbility { get; set; }

        /// <summary>
        /// The slot number is copied by value. The character and list entries are cloned so the
        /// copy can be recycled on its own.
        /// </summary>
        public NetDropTeamMember Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            m.SlotNumber = this.SlotNumber;
            // When the source has no character, the copy's Character is left as it was. Recycle
            // sets it to null, so a pooled copy has null there.
            if (Character != null)
            {
                m.Character = Character.Clone();
            }
            if (CharacterWeapon == null)
            {
                m.CharacterWeapon = null;
            }
            else
            {
                if (m.CharacterWeapon == null)
                {
                    m.CharacterWeapon = new List<CharacterWeapon>();
                }

                // Null weapon entries are copied as null in the same positions.
                foreach (var item in CharacterWeapon)
                {
                    CharacterWeapon clone = null;
                    if (item != null)
                    {
                        clone = item.Clone();
                    }
                    m.CharacterWeapon.Add(clone);
                }
            }
            if (CharacterAbility == null)
            {
                m.CharacterAbility = null;
            }
            else
            {
                if (m.CharacterAbility == null)
                {
                    m.CharacterAbility = new List<CharacterAbility>();
                }

                // Ability entries follow the same rule as weapons, with null staying null.
                foreach (var item in CharacterAbility)
                {
                    CharacterAbility clone = null;
                    if (item != null)
                    {
                        clone = item.Clone();
                    }
                    m.CharacterAbility.Add(clone);
                }
            }
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// The order is slot, character, weapons, abilities, and it must match WriteTo.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            SlotNumber = reader.ReadUInt();
            {var temp = Character;
            // An existing character object is overwritten in place. Only a null one is replaced
            // with a pooled instance.
            if (temp == null)
            {
                temp = CharacterDescription.Get();
            }
            temp.ReadFrom(reader);
            Character = temp;}
            {var temp = CharacterWeapon;
            if (temp == null)
            {
                temp = new List<CharacterWeapon>();
            }
            // Weapons are appended after any already in the list, which is empty on an instance
            // that came back through Recycle.
            var count = reader.ReadInt();
            for (int o = 0; o < count; o++)
            {
                CharacterWeapon item = null;
                if (item == null)
                {
                    // The name is qualified because inside this class the bare CharacterWeapon
                    // resolves to the list property, not the type.
                    item = Shared.Network.Messages.CharacterWeapon.Get();
                }
                item.ReadFrom(reader);
                temp.Add(item);
            }
            CharacterWeapon = temp;}
            {var temp = CharacterAbility;
            if (temp == null)
            {
                temp = new List<CharacterAbility>();
            }
            // The ability count follows directly after the last weapon's fields in the stream.
            var count = reader.ReadInt();
            for (int o = 0; o < count; o++)
            {
                CharacterAbility item = null;
                if (item == null)
                {
                    // The qualification here has the same cause, since the property named
                    // CharacterAbility hides the type.
                    item = Shared.Network.Messages.CharacterAbility.Get();
                }
                item.ReadFrom(reader);
                temp.Add(item);
            }
            CharacterAbility = temp;}
        }

        public void WriteTo(IDataWriter writer)
        {
            {uint temp = SlotNumber;
            writer.WriteUInt(temp);}
            {var temp = Character;
            // Character must be non-null, since WriteTo is called on it directly. There is no
            // presence flag for it on the wire.
            temp.WriteTo(writer);}
            {var temp = CharacterWeapon;
            if (temp == null)
            {
                // A null weapon list is written as count 0.
                temp = new List<CharacterWeapon>();
            }
            writer.WriteInt(temp.Count);
            for (int i = 0; i < temp.Count; i++)
            {
                var item = temp[i];
                // Every weapon entry must be non-null.
                item.WriteTo(writer);
            }}
            {var temp = CharacterAbility;
            if (temp == null)
            {
                temp = new List<CharacterAbility>();
            }
            writer.WriteInt(temp.Count);
            for (int i = 0; i < temp.Count; i++)
            {
                var item = temp[i];
                // Every ability entry must be non-null.
                item.WriteTo(writer);
            }}
        }

        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            {CharacterDescription temp = Character;
            if (temp != null)
            {
                temp.Recycle();
                temp = null;
            }
            // Character ends as null after Recycle, so the next ReadFrom takes a fresh one from
            // the pool.
            Character = temp;}
            {var temp = CharacterWeapon;
            if (temp == null)
            {
                temp = new List<CharacterWeapon>();
            }
            for (int i = 0; i < temp.Count; i++)
            {
                var item = temp[i];
                if (item != null)
                {
                    item.Recycle();
                    item = null;
                }

                temp[i] = item;
            }
            // Clearing keeps the list object for reuse. The entries themselves have already been
            // returned to their pools.
            temp.Clear();
            CharacterWeapon = temp;}
            {var temp = CharacterAbility;
            if (temp == null)
            {
                temp = new List<CharacterAbility>();
            }
            for (int i = 0; i < temp.Count; i++)
            {
                var item = temp[i];
                if (item != null)
                {
                    item.Recycle();
                    item = null;
                }

                temp[i] = item;
            }
            temp.Clear();
            CharacterAbility = temp;}
            // The member goes back to the stack only after all nested objects have been released.
            ReturnToPool(this);
            _recycled = true;
        }

        static NetDropTeamMember GetMessageFromPool()
        {
            NetDropTeamMember m;
            var pool = NetDropTeamMember._pool;
            if (pool == null)
            {
                pool = new Stack<NetDropTeamMember>();
                NetDropTeamMember._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new NetDropTeamMember();
            }
            return m;
        }

        static void ReturnToPool(NetDropTeamMember obj)
        {
            var pool = NetDropTeamMember._pool;
            // Only up to 101 members are pooled per thread.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
