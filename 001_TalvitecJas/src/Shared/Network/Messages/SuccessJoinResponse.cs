/*
 * Pooled network object sent when joining a game succeeds, carrying the game id string and the
 * assigned actor id. The id string goes on the wire before the uint actor id, and reading follows
 * the same order; Get, Clone and Recycle move instances through a per-thread pool.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class SuccessJoinResponse : INetworkObject, IRecyclable
    {
        /// <summary>
        /// Per-thread stack, created on first use, so pooling needs no locks.
        /// </summary>
        [System.ThreadStatic]
        static Stack<SuccessJoinResponse> _pool;
        bool _recycled;

        public static SuccessJoinResponse Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        SuccessJoinResponse()
        {
        }
    
        public string GameId { get; set; }
        public uint ActorId { get; set; }

        public SuccessJoinResponse Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.GameId = GameId;
            result.ActorId = ActorId;
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            GameId = reader.ReadString();
            ActorId = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(GameId);
            writer.WriteUInt(ActorId);
        }

        /// <summary>
        /// The _recycled check makes a repeat call a no-op, so the instance enters the pool only
        /// once.
        /// </summary>
        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            ReturnToPool(this);
            _recycled = true;
        }

        static SuccessJoinResponse GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<SuccessJoinResponse>());
            return pool.Count > 0 ? pool.Pop() : new SuccessJoinResponse();
        }

        /// <summary>
        /// Keeps at most 101 instances per thread and drops the rest.
        /// </summary>
        static void ReturnToPool(SuccessJoinResponse obj)
        {
            var pool = _pool;
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
