/*
 * A pooled network message carrying a single int TeamId, written and read as one int. Get and
 * Clone take an instance from a per-thread stack or allocate one, and Recycle pushes it back once.
 * NetworkMessageFactory invokes Get by reflection.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class BossDamageRewardRPC : INetworkMessage
    {
        [ThreadStatic]
        private static Stack<BossDamageRewardRPC> _pool;
        private bool _recycled;

        public static BossDamageRewardRPC Get()
        {
            var message = GetMessageFromPool();
            message._recycled = false;
            return message;
        }

        private BossDamageRewardRPC()
        {
        }


        public System.Int32 TeamId { get; set; }

        /// <summary>
        /// Copies TeamId into a separate pooled instance.
        /// </summary>
        public BossDamageRewardRPC Clone()
        {
            var clone = GetMessageFromPool();
            clone._recycled = false;
            clone.TeamId = TeamId;
            return clone;
        }

        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }
        
        

        public void ReadFrom(IDataReader reader)
        {
            TeamId = reader.ReadInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(TeamId);
        }

        /// <summary>
        /// Returns early once recycled, so a repeated call does not push the same instance onto the
        /// stack twice.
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

        private static BossDamageRewardRPC GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<BossDamageRewardRPC>());
            if (pool.Count <= 0)
            {
                return new BossDamageRewardRPC();
            }

            return pool.Pop();
        }

        /// <summary>
        /// A thread that never called Get or Clone has no stack, so the instance is dropped; a
        /// stack already holding over 100 entries also drops it.
        /// </summary>
        private static void ReturnToPool(BossDamageRewardRPC obj)
        {
            var pool = _pool;
            if (pool is null)
            {
                return;
            }

            if (pool.Count > 100)
            {
                return;
            }

            pool.Push(obj);
        }
    }
}
