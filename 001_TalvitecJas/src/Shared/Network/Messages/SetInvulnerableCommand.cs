/*
 * Pooled command that sets or clears invulnerability on one entity, addressed by its uint id.
 * Serialization writes the bool first and then the id, and ReadFrom reads in the same order;
 * instances live in a per-thread pool through Get, Clone and Recycle.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class SetInvulnerableCommand : INetworkMessage, IRecyclable
    {
        /// <summary>
        /// One stack per thread, created lazily by GetMessageFromPool, so no locking is needed.
        /// </summary>
        [System.ThreadStatic]
        static Stack<SetInvulnerableCommand> _pool;
        bool _recycled;

        public static SetInvulnerableCommand Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        SetInvulnerableCommand()
        {
        }
    
        public bool IsInvulnerable { get; set; }
        public uint EntityId { get; set; }

        /// <summary>
        /// Fresh field values overwrite whatever the pooled instance held, so nothing carries over
        /// from its previous use.
        /// </summary>
        public SetInvulnerableCommand Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.IsInvulnerable = IsInvulnerable;
            result.EntityId = EntityId;
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            IsInvulnerable = reader.ReadBool();
            EntityId = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteBool(IsInvulnerable);
            writer.WriteUInt(EntityId);
        }

        /// <summary>
        /// A second call on an already recycled instance returns at once, so it is pushed at most
        /// once per Get.
        /// </summary>
        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            ReturnToPool(this);
            _recycled = true;
        }

        static SetInvulnerableCommand GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<SetInvulnerableCommand>());
            return pool.Count > 0 ? pool.Pop() : new SetInvulnerableCommand();
        }

        static void ReturnToPool(SetInvulnerableCommand obj)
        {
            var pool = _pool;
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
