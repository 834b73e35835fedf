/*
 * Wraps a list of DropTeam entries as a pooled network object that is serialized as an int count
 * followed by each team. Get and Clone take instances from a per-thread stack, and Recycle hands
 * them back. Recycle cascades into every team, which in turn recycles its members, so one call
 * returns the whole tree to the pools. Clone copies each team through DropTeam.Clone, so the copy
 * shares no team objects with the source.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class DropTeams : INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<DropTeams> _pool;

        /// <summary>
        /// This flag guards against returning the same instance to the pool twice.
        /// </summary>
        bool _recycled;

        public static DropTeams Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        DropTeams(){}

        public List<DropTeam> KnownDropTeams { get; set; }

        /// <summary>
        /// When the source list is null the copy gets null. Otherwise any empty list already held
        /// by the pooled copy is filled.
        /// </summary>
        public DropTeams Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            if (KnownDropTeams == null)
            {
                m.KnownDropTeams = null;
            }
            else
            {
                if (m.KnownDropTeams == null)
                {
                    m.KnownDropTeams = new List<DropTeam>();
                }

                foreach (var item in KnownDropTeams)
                {
                    // A null team is copied as null, keeping the indexes of the source.
                    DropTeam clone = null;
                    if (item != null)
                    {
                        clone = item.Clone();
                    }
                    m.KnownDropTeams.Add(clone);
                }
            }
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// Teams are appended to the current list. That list is empty after Recycle, so a fresh
        /// pooled instance reads exactly count teams.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            {var temp = KnownDropTeams;
            if (temp == null)
            {
                temp = new List<DropTeam>();
            }
            // The count decides how many DropTeam objects are pulled from the pool. Each one
            // consumes its name, faction and members from the stream before the next begins.
            var count = reader.ReadInt();
            for (int o = 0; o < count; o++)
            {
                DropTeam item = null;
                if (item == null)
                {
                    item = DropTeam.Get();
                }
                item.ReadFrom(reader);
                temp.Add(item);
            }
            KnownDropTeams = temp;}
        }

        public void WriteTo(IDataWriter writer)
        {
            {var temp = KnownDropTeams;
            if (temp == null)
            {
                // A null list goes out as count 0.
                temp = new List<DropTeam>();
            }
            writer.WriteInt(temp.Count);
            for (int i = 0; i < temp.Count; i++)
            {
                var item = temp[i];
                // Every entry must be non-null here.
                item.WriteTo(writer);
            }}
        }

        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            {var temp = KnownDropTeams;
            if (temp == null)
            {
                temp = new List<DropTeam>();
            }
            // Entries are recycled one by one and their slots are set to null before Clear, so the
            // list keeps no live references.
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
            KnownDropTeams = temp;}
            // The list is reset before the instance is pushed, so the pooled copy carries no
            // teams.
            ReturnToPool(this);
            _recycled = true;
        }

        static DropTeams GetMessageFromPool()
        {
            DropTeams m;
            var pool = DropTeams._pool;
            if (pool == null)
            {
                pool = new Stack<DropTeams>();
                DropTeams._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new DropTeams();
            }
            return m;
        }

        static void ReturnToPool(DropTeams obj)
        {
            var pool = DropTeams._pool;
            // The stack holds at most 101 instances. Extra ones are dropped.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
