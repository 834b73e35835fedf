/*
 * Batches NetHit entries into one pooled network object, serialized as an int count followed by
 * each hit's five uints. ReadFrom pulls each hit from the NetHit pool and appends it. Recycle
 * returns every hit to that pool, clears the list for reuse, and then pushes the batch back onto
 * its own per-thread stack. Clone copies each hit, so the two batches never share hit objects.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class NetHits : INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<NetHits> _pool;

        /// <summary>
        /// This flag stops a batch from being pushed back to the pool twice.
        /// </summary>
        bool _recycled;

        public static NetHits Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        NetHits(){}

        public List<NetHit> Hits { get; set; }

        /// <summary>
        /// A null source list gives a null list on the copy. Otherwise hits are added to whatever
        /// list the pooled copy already holds.
        /// </summary>
        public NetHits Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            if (Hits == null)
            {
                m.Hits = null;
            }
            else
            {
                if (m.Hits == null)
                {
                    m.Hits = new List<NetHit>();
                }

                foreach (var item in Hits)
                {
                    // A null hit is copied as null, keeping its position.
                    NetHit clone = null;
                    if (item != null)
                    {
                        clone = item.Clone();
                    }
                    m.Hits.Add(clone);
                }
            }
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// Hits are appended, so a reused batch starts from the empty list Recycle left behind.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            {var temp = Hits;
            if (temp == null)
            {
                temp = new List<NetHit>();
            }
            // For a count of 3, the reader consumes three groups of five uints, one per pooled
            // NetHit.
            var count = reader.ReadInt();
            for (int o = 0; o < count; o++)
            {
                NetHit item = null;
                if (item == null)
                {
                    item = NetHit.Get();
                }
                item.ReadFrom(reader);
                temp.Add(item);
            }
            Hits = temp;}
        }

        public void WriteTo(IDataWriter writer)
        {
            {var temp = Hits;
            if (temp == null)
            {
                // A null list is sent as count 0 and comes back as an empty list.
                temp = new List<NetHit>();
            }
            writer.WriteInt(temp.Count);
            for (int i = 0; i < temp.Count; i++)
            {
                var item = temp[i];
                // Each hit must be non-null.
                item.WriteTo(writer);
            }}
        }

        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            {var temp = Hits;
            if (temp == null)
            {
                temp = new List<NetHit>();
            }
            // Each hit goes back to the NetHit pool before the list is cleared, and its slot is
            // set to null first.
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
            // The same list object stays on the batch for the next use.
            Hits = temp;}
            ReturnToPool(this);
            _recycled = true;
        }

        static NetHits GetMessageFromPool()
        {
            NetHits m;
            var pool = NetHits._pool;
            if (pool == null)
            {
                pool = new Stack<NetHits>();
                NetHits._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new NetHits();
            }
            return m;
        }

        static void ReturnToPool(NetHits obj)
        {
            var pool = NetHits._pool;
            // Batches past 101 per thread are not pooled.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
