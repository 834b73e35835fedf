/*
 * Pooled network message that carries a list of damage zone spawn requests. On the wire it is an
 * int count followed by each request's own serialized form. The message owns its requests: Clone
 * deep-copies them, ReadFrom fills them from the request pool, and Recycle recycles each one and
 * empties the list, keeping the list object for the next use.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class SpawnDamageZoneRPC : INetworkMessage, IRecyclable
    {
        [System.ThreadStatic]
        static Stack<SpawnDamageZoneRPC> _pool;
        bool _recycled;

        public static SpawnDamageZoneRPC Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        SpawnDamageZoneRPC()
        {
        }
    
        public List<SpawnDamageZoneRequest> SpawnRequests { get; set; }

        public SpawnDamageZoneRPC Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            // A null source list yields a null list; otherwise each entry is cloned, and null
            // entries stay null in the copy.
            if (SpawnRequests == null) {
                result.SpawnRequests = null;
            }
            else {
                // A pooled result already has an empty list from Recycle, so it is reused; a new
                // instance starts with null and gets one here.
                if (result.SpawnRequests == null) {
                    result.SpawnRequests = new List<SpawnDamageZoneRequest>();
                }
                foreach (var item in SpawnRequests) {
                    SpawnDamageZoneRequest t = null;
                    if (item != null) {
                        t = item.Clone();
                    }
                    result.SpawnRequests.Add(t);
                }
            }
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Read requests are appended to the current list, so this relies on a fresh or recycled
        /// instance whose list is empty; each request comes from SpawnDamageZoneRequest.Get and
        /// reads its own fields.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            var buffer = SpawnRequests;
            if (buffer == null)
            {
                buffer = new List<SpawnDamageZoneRequest>();
            }
            {
                var length = reader.ReadInt();
                for (var index = 0; index < length; index++)
                {
                    SpawnDamageZoneRequest val = null;
                    if (val == null)
                    {
                        val = SpawnDamageZoneRequest.Get();
                    }
                    {
                        var val_inner = val;
                        val_inner.ReadFrom(reader);
                    }
                    buffer.Add(val);
                }
            }
            SpawnRequests = buffer;
        }

        public void WriteTo(IDataWriter writer)
        {
            {
                var buffer = SpawnRequests;
                // A null list is sent as count 0, so the receiver reads an empty list.
                if (buffer == null)
                {
                    buffer = new List<SpawnDamageZoneRequest>();
                }
                writer.WriteInt(buffer.Count);
                foreach (var val in buffer)
                {
                    {
                        var val_inner = val;
                        val_inner.WriteTo(writer);
                    }
                }
            }
        }

        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            {
                // Recycling every child before clearing returns the requests to their pool; the
                // emptied list is kept for reuse.
                var buffer = SpawnRequests;
                if (buffer == null)
                {
                    buffer = new List<SpawnDamageZoneRequest>();
                }
                foreach (var buffer_item in buffer)
                {
                    {
                        var val_inner = buffer_item;
                        if (val_inner != null) {
                            val_inner.Recycle();
                            val_inner = null;
                        }
                    }
                }
                buffer.Clear();
                SpawnRequests = buffer;
            }
            ReturnToPool(this);
            _recycled = true;
        }

        static SpawnDamageZoneRPC GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<SpawnDamageZoneRPC>());
            return pool.Count > 0 ? pool.Pop() : new SpawnDamageZoneRPC();
        }

        static void ReturnToPool(SpawnDamageZoneRPC obj)
        {
            var pool = _pool;
            // Only up to 101 instances are kept per thread; others are dropped.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
