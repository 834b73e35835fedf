/*
 * Pooled network message asking to spawn into a numbered slot at a numbered point, optionally with
 * bot settings. The wire form is two uints, then a bool telling whether a BotSpawnExtension
 * follows, then that extension's own data. The extension is owned by the message: Clone copies it,
 * ReadFrom takes a new one from its pool, and Recycle recycles it and resets the field to None.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class SpawnRequest : INetworkMessage, IRecyclable
    {
        [System.ThreadStatic]
        static Stack<SpawnRequest> _pool;
        bool _recycled;

        /// <summary>
        /// Marks the instance live so its next Recycle takes effect.
        /// </summary>
        public static SpawnRequest Get()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            return result;
        }
        
        SpawnRequest()
        {
        }
    
        public uint SlotNumber { get; set; }
        public uint PointNumber { get; set; }
        public Maybe<BotSpawnExtension> BotExtension { get; set; }

        public SpawnRequest Clone()
        {
            var result = GetMessageFromPool();
            result._recycled = false;
            result.SlotNumber = SlotNumber;
            result.PointNumber = PointNumber;
            // None stays None; Some(null) is copied as Some(null), and any other extension is
            // cloned so both messages own separate objects.
            if (!BotExtension.TryGet(out var botExtension))
            {
                result.BotExtension = Maybe<BotSpawnExtension>.None;
            }
            else
            {
                BotSpawnExtension t = null;
                if (botExtension != null) {
                    t = botExtension.Clone();
                }
                result.BotExtension = Maybe<BotSpawnExtension>.Some(t);
            }
            return result;
        }
    
        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }

        public void ReadFrom(IDataReader reader)
        {
            SlotNumber = reader.ReadUInt();
            PointNumber = reader.ReadUInt();
            {
                var tmp = BotExtension;
                // The presence flag decides the shape: true means the extension's fields follow
                // and a pooled BotSpawnExtension is filled from them, false leaves None.
                if (reader.ReadBool())
                {
                    BotSpawnExtension tmpInner = null;
                    if (tmpInner == null)
                    {
                        tmpInner = BotSpawnExtension.Get();
                    }
                    {
                        var tmpInner_inner = tmpInner;
                        tmpInner_inner.ReadFrom(reader);
                    }
                    tmp = Maybe<BotSpawnExtension>.Some(tmpInner);
                }
                else
                {
                    tmp = Maybe<BotSpawnExtension>.None;
                }
                BotExtension = tmp;
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteUInt(SlotNumber);
            writer.WriteUInt(PointNumber);
            {
                var val = BotExtension;
                // Writes false for None and nothing more, or true followed by the extension,
                // matching what ReadFrom expects.
                if (!val.TryGet(out var valInner))
                {
                    writer.WriteBool(false);
                }
                else
                {
                    writer.WriteBool(true);
                    valInner.WriteTo(writer);
                }
            }
        }

        public void Recycle()
        {
            //Different recipient objects contain IDs for one message object
            if (_recycled)
                return;

            {
                var tmp = BotExtension;
                // Only a present, non-null extension is recycled; the field is then reset to None
                // so the pooled message carries no stale extension.
                if (tmp.TryGet(out var tmpInner) && tmpInner != null) {
                    tmpInner.Recycle();
                    tmpInner = null;
                }
                tmp = Maybe<BotSpawnExtension>.None;
                BotExtension = tmp;
            }
            ReturnToPool(this);
            _recycled = true;
        }

        static SpawnRequest GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<SpawnRequest>());
            return pool.Count > 0 ? pool.Pop() : new SpawnRequest();
        }

        static void ReturnToPool(SpawnRequest obj)
        {
            var pool = _pool;
            // Holds at most 101 messages per thread.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
