/*
 * Pooled request describing one damage zone to spawn: a parent entity id, a meta link type and
 * name, and a spawn position. It serializes as uint, byte, string, then the NetVector3, in the
 * same order for reading and writing. The position is owned: Clone copies it, ReadFrom fills it
 * from the vector pool, and Recycle returns it.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class SpawnDamageZoneRequest : INetworkObject, IRecyclable
    {
        [System.ThreadStatic]
        static Stack<SpawnDamageZoneRequest> _pool;
        bool _recycled;

        public static SpawnDamageZoneRequest Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        SpawnDamageZoneRequest()
        {
        }
    
        public uint ZoneParentId { get; set; }
        public byte ZoneMetaLinkType { get; set; }
        public string ZoneMetaLinkName { get; set; }
        public NetVector3 SpawnPosition { get; set; }

        public SpawnDamageZoneRequest Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.ZoneParentId = ZoneParentId;
            result.ZoneMetaLinkType = ZoneMetaLinkType;
            result.ZoneMetaLinkName = ZoneMetaLinkName;
            // When the source has no position the clone keeps the pooled result's own value, which
            // is null after Recycle.
            if (SpawnPosition != null) {
                result.SpawnPosition = SpawnPosition.Clone();
            }
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            ZoneParentId = reader.ReadUInt();
            ZoneMetaLinkType = reader.ReadByte();
            ZoneMetaLinkName = reader.ReadString();
            {
                // An existing position object is overwritten in place; only a missing one is taken
                // from NetVector3.Get.
                var structVar = SpawnPosition;
                if (structVar == null)
                {
                    structVar = NetVector3.Get();
                }
                {
                    var structVar_inner = structVar;
                    structVar_inner.ReadFrom(reader);
                }
                SpawnPosition = structVar;
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(ZoneParentId);
            writer.WriteByte(ZoneMetaLinkType);
            writer.WriteString(ZoneMetaLinkName);
            {
                // There is no presence flag, so the position is always written after the name and
                // must be set before WriteTo.
                var val = SpawnPosition;
                val.WriteTo(writer);
            }
        }

        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            {
                // The vector goes back to its own pool and the property is set to null so a reused
                // request can't still point at it.
                var structVar = SpawnPosition;
                if (structVar != null) {
                    structVar.Recycle();
                    structVar = null;
                }
                SpawnPosition = structVar;
            }
            ReturnToPool(this);
            _recycled = true;
        }

        static SpawnDamageZoneRequest GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<SpawnDamageZoneRequest>());
            return pool.Count > 0 ? pool.Pop() : new SpawnDamageZoneRequest();
        }

        static void ReturnToPool(SpawnDamageZoneRequest obj)
        {
            // Keeps at most 101 per thread.
            var pool = _pool;
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
