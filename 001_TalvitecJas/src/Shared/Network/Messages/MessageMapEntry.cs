/*
 * Pairs an unsigned code with a name as a pooled network object, written and read as a uint
 * followed by a string. Get and Clone draw instances from a per-thread stack, and Recycle returns
 * them without clearing either field.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class MessageMapEntry : INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<MessageMapEntry> _pool;

        bool _recycled;

        public static MessageMapEntry Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        MessageMapEntry(){}

        /// <summary>
        /// This is read and written as an unsigned 32-bit int, so its range is 0 through
        /// 4294967295.
        /// </summary>
        public UInt32 Code { get; set; }
        public String Name { get; set; }

        public MessageMapEntry Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            m.Code = this.Code;
            m.Name = this.Name;
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// The code is read before the name, matching the write order.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            Code = reader.ReadUInt();
            Name = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            {uint temp = Code;
            writer.WriteUInt(temp);}
            writer.WriteString(Name);
        }

        /// <summary>
        /// Both fields keep their values in the pool until the next ReadFrom or assignment.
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

        static MessageMapEntry GetMessageFromPool()
        {
            MessageMapEntry m;
            var pool = MessageMapEntry._pool;
            if (pool == null)
            {
                pool = new Stack<MessageMapEntry>();
                MessageMapEntry._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new MessageMapEntry();
            }
            return m;
        }

        static void ReturnToPool(MessageMapEntry obj)
        {
            var pool = MessageMapEntry._pool;
            // Objects past 101 in this thread's stack are not kept.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
