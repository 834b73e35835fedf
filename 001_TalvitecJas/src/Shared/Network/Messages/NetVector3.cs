/*
 * Pooled three-float vector for network messages; it is written and read as X, Y, Z in that order,
 * and Get, Clone and Recycle cycle instances through a per-thread stack.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class NetVector3 : INetworkObject, IRecyclable
    {
        /// <summary>
        /// Each thread keeps its own pool, created by the first Get or Clone on that thread.
        /// </summary>
        [System.ThreadStatic]
        static Stack<NetVector3> _pool;
        /// <summary>
        /// Guards Recycle so one instance can't be pushed onto the pool twice and later handed out
        /// to two owners.
        /// </summary>
        bool _recycled;

        public static NetVector3 Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        NetVector3()
        {
        }
    
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public NetVector3 Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.X = X;
            result.Y = Y;
            result.Z = Z;
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            X = reader.ReadFloat();
            Y = reader.ReadFloat();
            Z = reader.ReadFloat();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteFloat(X);
            writer.WriteFloat(Y);
            writer.WriteFloat(Z);
        }

        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            ReturnToPool(this);
            _recycled = true;
        }

        static NetVector3 GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<NetVector3>());
            return pool.Count > 0 ? pool.Pop() : new NetVector3();
        }

        /// <summary>
        /// Accepts objects while the stack holds at most 100; anything beyond, or recycled on a
        /// thread with no pool yet, is dropped.
        /// </summary>
        static void ReturnToPool(NetVector3 obj)
        {
            var pool = _pool;
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
