/*
 * Keeps a named team with a faction and an ordered list of member entries as a pooled network
 * object. Instances come from a per-thread stack through Get or Clone, and go back through
 * Recycle. Recycle first recycles every member, then empties the list so the next user of the
 * object reuses it. ReadFrom and WriteTo share one field order: name, faction, then an int count
 * followed by that many members. Clone deep-copies the members, so the copy and the source can be
 * recycled separately.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class DropTeam : INetworkObject, IRecyclable
    {
        /// <summary>
        /// Each thread has its own stack, so no locking is needed. An object recycled on a thread
        /// whose stack was never created is not pooled.
        /// </summary>
        [ThreadStatic]
        static Stack<DropTeam> _pool;

        /// <summary>
        /// Recycle sets this, and Get or Clone clears it. A second Recycle on the same instance
        /// then returns early and cannot push it onto the stack twice.
        /// </summary>
        bool _recycled;

        public static DropTeam Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        /// <summary>
        /// The constructor is private, so instances are only made through GetMessageFromPool.
        /// </summary>
        DropTeam(){}

        public String Name { get; set; }
        public String Faction { get; set; }
        public List<NetDropTeamMember> Members { get; set; }

        /// <summary>
        /// The copy comes from the pool. A pooled instance may still hold the empty Members list
        /// left by its last Recycle, and that list is reused here instead of being replaced.
        /// </summary>
        public DropTeam Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            m.Name = this.Name;
            m.Faction = this.Faction;
            if (Members == null)
            {
                m.Members = null;
            }
            else
            {
                if (m.Members == null)
                {
                    m.Members = new List<NetDropTeamMember>();
                }

                foreach (var item in Members)
                {
                    // A null entry stays null in the copy, so positions match the source.
                    NetDropTeamMember clone = null;
                    if (item != null)
                    {
                        clone = item.Clone();
                    }
                    m.Members.Add(clone);
                }
            }
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// Members are appended to the existing list. On a pooled instance that list is empty
        /// because Recycle cleared it.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            Name = reader.ReadString();
            Faction = reader.ReadString();
            {var temp = Members;
            if (temp == null)
            {
                temp = new List<NetDropTeamMember>();
            }
            // For a count of 2, two members are taken from the pool, and each reads its own fields
            // from the stream in turn.
            var count = reader.ReadInt();
            for (int o = 0; o < count; o++)
            {
                NetDropTeamMember item = null;
                if (item == null)
                {
                    item = NetDropTeamMember.Get();
                }
                item.ReadFrom(reader);
                temp.Add(item);
            }
            Members = temp;}
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(Name);
            writer.WriteString(Faction);
            {var temp = Members;
            // A null list is written as count 0, so it reads back as an empty list, not as null.
            if (temp == null)
            {
                temp = new List<NetDropTeamMember>();
            }
            writer.WriteInt(temp.Count);
            for (int i = 0; i < temp.Count; i++)
            {
                // Each element must be non-null, since WriteTo is called on it directly.
                var item = temp[i];
                item.WriteTo(writer);
            }}
        }

        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            {var temp = Members;
            if (temp == null)
            {
                temp = new List<NetDropTeamMember>();
            }
            // Each member is recycled before the list is cleared, so its own lists and children
            // also go back to their pools.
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
            // The emptied list is kept so the next ReadFrom or Clone can fill it.
            Members = temp;}
            ReturnToPool(this);
            _recycled = true;
        }

        static DropTeam GetMessageFromPool()
        {
            DropTeam m;
            var pool = DropTeam._pool;
            if (pool == null)
            {
                pool = new Stack<DropTeam>();
                DropTeam._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new DropTeam();
            }
            return m;
        }

        static void ReturnToPool(DropTeam obj)
        {
            var pool = DropTeam._pool;
            // The check is Count <= 100, so the stack can grow to 101 instances. Past that, the
            // object is not kept and is left to the garbage collector.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
