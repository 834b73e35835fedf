using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Network.Messages
{
    /// <summary>
    /// Reply to JoinRequest, carrying an optional ErrorResponse and an optional
    /// SuccessJoinResponse. Each is encoded independently, so the format allows both, either or
    /// neither.
    /// </summary>
    public sealed class JoinResponse : INetworkMessage, INetworkObject, IRecyclable
    {
        [ThreadStatic]
        static Stack<JoinResponse> _pool;

        bool _recycled;

        public static JoinResponse Get()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            return m;
        }

        JoinResponse(){}

        public Maybe<ErrorResponse> Error { get; set; }
        public Maybe<SuccessJoinResponse> Success { get; set; }

        public JoinResponse Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            // Some(null) is kept as Some(null). A non-null value is deep-copied from its own pool.
            if (!Error.TryGet(out var temp0))
            {
                m.Error = Maybe<ErrorResponse>.None;
            }
            else
            {
                ErrorResponse temp1 = null;
                if (temp0 != null)
                {
                    temp1 = temp0.Clone();
                }
                m.Error = Maybe<ErrorResponse>.Some(temp1);
            }
            if (!Success.TryGet(out var temp2))
            {
                m.Success = Maybe<SuccessJoinResponse>.None;
            }
            else
            {
                SuccessJoinResponse temp3 = null;
                if (temp2 != null)
                {
                    temp3 = temp2.Clone();
                }
                m.Success = Maybe<SuccessJoinResponse>.Some(temp3);
            }
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        public void ReadFrom(IDataReader reader)
        {
            {Maybe<ErrorResponse> temp;
            // A true flag is followed by the nested message, while false means nothing more for
            // this field. Error is always read before Success.
            if (reader.ReadBool())
            {
                ErrorResponse temp0 = null;
                if (temp0 == null)
                {
                    // Nested messages come from their own pools and are owned by this response
                    // until its Recycle.
                    temp0 = ErrorResponse.Get();
                }
                temp0.ReadFrom(reader);
                temp = Maybe<ErrorResponse>.Some(temp0);
            }
            else
            {
                temp = Maybe<ErrorResponse>.None;
            }
            Error = temp;}
            {Maybe<SuccessJoinResponse> temp;
            if (reader.ReadBool())
            {
                SuccessJoinResponse temp1 = null;
                if (temp1 == null)
                {
                    temp1 = SuccessJoinResponse.Get();
                }
                temp1.ReadFrom(reader);
                temp = Maybe<SuccessJoinResponse>.Some(temp1);
            }
            else
            {
                temp = Maybe<SuccessJoinResponse>.None;
            }
            Success = temp;}
        }

        public void WriteTo(IDataWriter writer)
        {
            {var temp = Error;
            if (temp.TryGet(out var v2))
            {
                writer.WriteBool(true);
                // v2 must be non-null when present, since its WriteTo is called directly.
                v2.WriteTo(writer);
            }
            else
            {
                writer.WriteBool(false);
            }}
            {var temp = Success;
            if (temp.TryGet(out var v3))
            {
                writer.WriteBool(true);
                v3.WriteTo(writer);
            }
            else
            {
                writer.WriteBool(false);
            }}
        }

        public void Recycle()
        {
            // The early return keeps nested messages from being recycled twice through this
            // response.
            if (_recycled)
            {
                return;
            }
            {Maybe<ErrorResponse> temp = Error;
            // The nested messages go back to their own pools before both fields become None, so a
            // pooled response starts empty.
            if (temp.TryGet(out var v0))
            {
                if (v0 != null)
                {
                    v0.Recycle();
                    v0 = null;
                }
            }
            temp = Maybe<ErrorResponse>.None;
            Error = temp;}
            {Maybe<SuccessJoinResponse> temp = Success;
            if (temp.TryGet(out var v1))
            {
                if (v1 != null)
                {
                    v1.Recycle();
                    v1 = null;
                }
            }
            temp = Maybe<SuccessJoinResponse>.None;
            Success = temp;}
            ReturnToPool(this);
            _recycled = true;
        }

        static JoinResponse GetMessageFromPool()
        {
            JoinResponse m;
            var pool = JoinResponse._pool;
            if (pool == null)
            {
                pool = new Stack<JoinResponse>();
                JoinResponse._pool = pool;
            }
            if (pool.Count > 0)
            {
                m = pool.Pop();
            }
            else
            {
                m = new JoinResponse();
            }
            return m;
        }

        static void ReturnToPool(JoinResponse obj)
        {
            var pool = JoinResponse._pool;
            // At most 101 responses are pooled per thread.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
