/*
 * Answers a join attempt with two optional parts, an ErrorResponse and a SuccessJoinResponse. Each
 * part is held in a Maybe and written as a bool presence flag followed by the part's own fields.
 * ReadFrom fills each present part from the pool, and Recycle recycles whichever parts are present
 * before clearing both to None. Clone deep-copies each part, so the copy owns its own nested
 * objects. The message itself is taken from and returned to a per-thread stack.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network.Serialization;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.Network.Messages
{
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

        /// <summary>
        /// The two parts are independent. The code itself allows both, either or neither to be
        /// present.
        /// </summary>
        public Maybe<ErrorResponse> Error { get; set; }
        public Maybe<SuccessJoinResponse> Success { get; set; }

        public JoinResponse Clone()
        {
            var m = GetMessageFromPool();
            m._recycled = false;
            // Absent stays absent. A present part is cloned, and Some(null) is kept as Some(null)
            // instead of being turned into None.
            if (!Error.TryGet(out var error))
            {
                m.Error = Maybe<ErrorResponse>.None;
            }
            else
            {
                ErrorResponse errorClone = null;
                if (error != null)
                {
                    errorClone = error.Clone();
                }
                m.Error = Maybe<ErrorResponse>.Some(errorClone);
            }
            if (!Success.TryGet(out var success))
            {
                m.Success = Maybe<SuccessJoinResponse>.None;
            }
            else
            {
                SuccessJoinResponse successClone = null;
                if (success != null)
                {
                    successClone = success.Clone();
                }
                m.Success = Maybe<SuccessJoinResponse>.Some(successClone);
            }
            return m;
        }
        INetworkObject INetworkObject.Clone() { return Clone(); }

        /// <summary>
        /// The error block comes before the success block, matching WriteTo.
        /// </summary>
        public void ReadFrom(IDataReader reader)
        {
            {Maybe<ErrorResponse> temp;
            // With true a fresh pooled ErrorResponse reads its message string. With false nothing
            // is consumed and the field becomes None.
            if (reader.ReadBool())
            {
                ErrorResponse error = null;
                if (error == null)
                {
                    error = ErrorResponse.Get();
                }
                error.ReadFrom(reader);
                temp = Maybe<ErrorResponse>.Some(error);
            }
            else
            {
                temp = Maybe<ErrorResponse>.None;
            }
            Error = temp;}
            {Maybe<SuccessJoinResponse> temp;
            // The same flag-then-body pattern is used for the success part.
            if (reader.ReadBool())
            {
                SuccessJoinResponse success = null;
                if (success == null)
                {
                    success = SuccessJoinResponse.Get();
                }
                success.ReadFrom(reader);
                temp = Maybe<SuccessJoinResponse>.Some(success);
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
            if (temp.TryGet(out var error))
            {
                writer.WriteBool(true);
                // error must be non-null when present, since its WriteTo is called directly.
                error.WriteTo(writer);
            }
            else
            {
                writer.WriteBool(false);
            }}
            {var temp = Success;
            if (temp.TryGet(out var success))
            {
                // As with the error branch, a present success value must be non-null.
                writer.WriteBool(true);
                success.WriteTo(writer);
            }
            else
            {
                writer.WriteBool(false);
            }}
        }

        /// <summary>
        /// Nested parts are recycled first so they return to their own pools. Both fields are then
        /// reset to None so a reused instance starts with no parts.
        /// </summary>
        public void Recycle()
        {
            if (_recycled)
            {
                return;
            }
            {Maybe<ErrorResponse> temp = Error;
            if (temp.TryGet(out var error))
            {
                if (error != null)
                {
                    error.Recycle();
                    error = null;
                }
            }
            // This reset runs whether or not a value was present, so the field never keeps a
            // reference to a recycled error.
            temp = Maybe<ErrorResponse>.None;
            Error = temp;}
            {Maybe<SuccessJoinResponse> temp = Success;
            if (temp.TryGet(out var success))
            {
                if (success != null)
                {
                    success.Recycle();
                    success = null;
                }
            }
            temp = Maybe<SuccessJoinResponse>.None;
            Success = temp;}
            // The instance is pushed back before the flag is set, and the flag blocks any second
            // push.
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
            // This stack is capped at 101 per thread, like the others.
            if (pool != null && pool.Count <= 100)
            {
                pool.Push(obj);
            }
        }
    }
}
