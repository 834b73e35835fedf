/*
 * Pooled network message that sets a zone, named by its string id, to active or inactive. The wire
 * form is the id string followed by the bool, so ReadFrom and WriteTo must keep that order;
 * instances are taken with Get and handed back with Recycle.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class SetDeathZoneStateRpc : INetworkMessage, IRecyclable
    {
        [System.ThreadStatic]
        static Stack<SetDeathZoneStateRpc> _pool;
        bool _recycled;

        public static SetDeathZoneStateRpc Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        SetDeathZoneStateRpc()
        {
        }
    
        public string ZoneId { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Both instances then refer to the same immutable ZoneId string.
        /// </summary>
        public SetDeathZoneStateRpc Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.ZoneId = ZoneId;
            result.IsActive = IsActive;
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            ZoneId = reader.ReadString();
            IsActive = reader.ReadBool();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(ZoneId);
            writer.WriteBool(IsActive);
        }

        /// <summary>
        /// Returning early when already recycled keeps the pool from holding the same instance
        /// twice.
        /// </summary>
        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            ReturnToPool(this);
            _recycled = true;
        }

        static SetDeathZoneStateRpc GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<SetDeathZoneStateRpc>());
            return pool.Count > 0 ? pool.Pop() : new SetDeathZoneStateRpc();
        }

        /// <summary>
        /// Stores the instance only if this thread's pool exists and holds 100 or fewer items.
        /// </summary>
        static void ReturnToPool(SetDeathZoneStateRpc obj)
        {
            var pool = _pool;
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
