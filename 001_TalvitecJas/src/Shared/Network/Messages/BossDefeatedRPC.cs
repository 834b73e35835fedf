/*
 * A pooled network message carrying an optional int KillerId. On the wire it is a presence bool,
 * followed by the int only when the bool is true, so an absent killer costs just the flag.
 * Instances come from Get or Clone through a per-thread stack and go back through Recycle.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class BossDefeatedRPC : INetworkMessage
    {
        /// <summary>
        /// Per-thread stack, null until this thread first calls GetMessageFromPool.
        /// </summary>
        [ThreadStatic]
        private static Stack<BossDefeatedRPC> _pool;
        private bool _recycled;

        public static BossDefeatedRPC Get()
        {
            var message = GetMessageFromPool();
            message._recycled = false;
            return message;
        }

        private BossDefeatedRPC()
        {
        }


        public Maybe<System.Int32> KillerId { get; set; }

        public BossDefeatedRPC Clone()
        {
            var clone = GetMessageFromPool();
            clone._recycled = false;
            clone.KillerId = KillerId;
            return clone;
        }

        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }
        
        

        /// <summary>
        /// Mirrors WriteTo: a false flag yields Maybe None without reading further, and a true flag
        /// reads the int, e.g. flag true then 7 gives Some(7).
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            {
                Maybe<System.Int32> value;
                if (reader.ReadBool())
                {
                    value = Maybe<System.Int32>.Some(reader.ReadInt());
                }
                else
                {
                    value = Maybe<System.Int32>.None;
                }

                KillerId = value;
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            {
                var value = KillerId;
                // TryGet false means there is no value, so only the false flag is written.
                if (!value.TryGet(out var v))
                {
                    writer.WriteBool(false);
                }
                else
                {
                    writer.WriteBool(true);
                    writer.WriteInt(v);
                }
            }
        }

        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            
            ReturnToPool(this);
            _recycled = true;
        }

        /// <summary>
        /// Pops the most recently recycled instance when one exists and otherwise allocates; the
        /// callers reset _recycled afterwards.
        /// </summary>
        private static BossDefeatedRPC GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<BossDefeatedRPC>());
            if (pool.Count <= 0)
            {
                return new BossDefeatedRPC();
            }

            return pool.Pop();
        }

        /// <summary>
        /// Drops the instance when this thread has no stack or already holds more than 100.
        /// </summary>
        private static void ReturnToPool(BossDefeatedRPC obj)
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
