/*
 * Records one hit as five unsigned ints in a pooled network object: client frame, server frame,
 * source, target and count. WriteTo and ReadFrom move the five fields in that fixed order. Get and
 * Clone take instances from a per-thread stack, and Recycle returns them.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class NetHit : INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<NetHit> _pool;

        bool _recycled;

        public static NetHit Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        NetHit(){}

        public UInt32 ClientFrame { get; set; }
        public UInt32 ServerFrame { get; set; }
        public UInt32 Source { get; set; }
        public UInt32 Target { get; set; }
        /// <summary>
        /// This is unsigned, so it cannot go below 0.
        /// </summary>
        public UInt32 Count { get; set; }

        /// <summary>
        /// Every field is a value type, so the copy is complete after plain assignment.
        /// </summary>
        public NetHit Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            m.ClientFrame = this.ClientFrame;
            m.ServerFrame = this.ServerFrame;
            m.Source = this.Source;
            m.Target = this.Target;
            m.Count = this.Count;
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// The fields are read in declaration order. Each takes one ReadUInt, so a hit is five
        /// uints in a row on the wire.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            ClientFrame = reader.ReadUInt();
            ServerFrame = reader.ReadUInt();
            Source = reader.ReadUInt();
            Target = reader.ReadUInt();
            Count = reader.ReadUInt();
        }

        /// <summary>
        /// The write order must stay in step with ReadFrom.
        /// </summary>
        public void WriteTo(IDataWriter writer)
        {
            {uint temp = ClientFrame;
            writer.WriteUInt(temp);}
            {uint temp = ServerFrame;
            writer.WriteUInt(temp);}
            {uint temp = Source;
            writer.WriteUInt(temp);}
            {uint temp = Target;
            writer.WriteUInt(temp);}
            {uint temp = Count;
            writer.WriteUInt(temp);}
        }

        /// <summary>
        /// Field values are left as they are. The next ReadFrom overwrites all five.
        /// </summary>
        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            ReturnToPool(this);
            _recycled = true;
        }

        static NetHit GetMessageFromPool()
        {
            NetHit m;
            var pool = NetHit._pool;
            if (pool == null)
            {
                pool = new Stack<NetHit>();
                NetHit._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new NetHit();
            }
            return m;
        }

        static void ReturnToPool(NetHit obj)
        {
            var pool = NetHit._pool;
            // The stack keeps at most 101 hits per thread, and extras are dropped.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
