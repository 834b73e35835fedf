/*
 * Pooled command that turns invisibility on or off for the entity with the given numeric id. It
 * goes on the wire as the bool then the uint id; Get and Clone draw from a per-thread stack and
 * Recycle returns the instance to it.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class SetInvisibleCommand : INetworkMessage, IRecyclable
    {
        [System.ThreadStatic]
        static Stack<SetInvisibleCommand> _pool;
        /// <summary>
        /// True between Recycle and the next Get or Clone on this instance; makes repeated Recycle
        /// calls no-ops.
        /// </summary>
        bool _recycled;

        public static SetInvisibleCommand Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        SetInvisibleCommand()
        {
        }
    
        public bool IsInvisible { get; set; }
        public uint EntityId { get; set; }

        /// <summary>
        /// Both fields are values, so the pooled clone shares nothing with the original.
        /// </summary>
        public SetInvisibleCommand Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.IsInvisible = IsInvisible;
            result.EntityId = EntityId;
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            IsInvisible = reader.ReadBool();
            EntityId = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteBool(IsInvisible);
            writer.WriteUInt(EntityId);
        }

        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            ReturnToPool(this);
            _recycled = true;
        }

        static SetInvisibleCommand GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<SetInvisibleCommand>());
            return pool.Count > 0 ? pool.Pop() : new SetInvisibleCommand();
        }

        /// <summary>
        /// Caps the pool: at 101 stored instances, further ones are left for the garbage collector,
        /// and a thread with no pool keeps none.
        /// </summary>
        static void ReturnToPool(SetInvisibleCommand obj)
        {
            var pool = _pool;
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
