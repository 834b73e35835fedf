/*
 * Carries a single message string as a pooled network object, written and read as one string.
 * Instances come from a per-thread stack through Get or Clone, and Recycle pushes them back.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class ErrorResponse : INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<ErrorResponse> _pool;

        bool _recycled;

        public static ErrorResponse Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        ErrorResponse(){}

        /// <summary>
        /// Recycle does not reset this. A reused instance keeps its old text until ReadFrom or a
        /// caller overwrites it.
        /// </summary>
        public String Message { get; set; }

        public ErrorResponse Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            m.Message = this.Message;
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        public void ReadFrom(IDataReader reader)
        {
            Message = reader.ReadString();
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteString(Message);
        }

        /// <summary>
        /// The _recycled flag makes repeat calls no-ops until Get or Clone hands the instance out
        /// again.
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

        static ErrorResponse GetMessageFromPool()
        {
            ErrorResponse m;
            var pool = ErrorResponse._pool;
            if (pool == null)
            {
                pool = new Stack<ErrorResponse>();
                ErrorResponse._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new ErrorResponse();
            }
            return m;
        }

        static void ReturnToPool(ErrorResponse obj)
        {
            var pool = ErrorResponse._pool;
            // The object is only pooled when this thread's stack exists and holds at most 100
            // entries.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
