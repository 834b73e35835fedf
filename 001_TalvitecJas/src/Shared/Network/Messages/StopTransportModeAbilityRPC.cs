/*
 * Pooled network message that stops the transport mode ability on an entity, identified by its
 * uint id plus an activation number. Both uints are written and read in the same order, id first;
 * instances come from a per-thread stack through Get or Clone and go back through Recycle.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class StopTransportModeAbilityRPC : INetworkMessage, IRecyclable
    {
        [System.ThreadStatic]
        static Stack<StopTransportModeAbilityRPC> _pool;
        /// <summary>
        /// Set once recycled so further Recycle calls on the same instance return early rather than
        /// pushing it again.
        /// </summary>
        bool _recycled;

        public static StopTransportModeAbilityRPC Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        StopTransportModeAbilityRPC()
        {
        }
    
        public uint EntityId { get; set; }
        public uint ActivationNumber { get; set; }

        /// <summary>
        /// Copies the two numbers into a pooled instance, so the clone must be recycled separately.
        /// </summary>
        public StopTransportModeAbilityRPC Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.EntityId = EntityId;
            result.ActivationNumber = ActivationNumber;
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            EntityId = reader.ReadUInt();
            ActivationNumber = reader.ReadUInt();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(EntityId);
            writer.WriteUInt(ActivationNumber);
        }

        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            ReturnToPool(this);
            _recycled = true;
        }

        static StopTransportModeAbilityRPC GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<StopTransportModeAbilityRPC>());
            return pool.Count > 0 ? pool.Pop() : new StopTransportModeAbilityRPC();
        }

        static void ReturnToPool(StopTransportModeAbilityRPC obj)
        {
            // Accepts the instance while the stack holds 100 or fewer; otherwise, or without a
            // pool on this thread, it is dropped.
            var pool = _pool;
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
