/*
 * A pooled network message carrying an int State, an optional string ObjectId and an optional uint
 * EntityId. Instances come from Get or Clone, which pop from a per-thread stack or allocate one,
 * and go back through Recycle, which pushes onto the current thread's stack. ReadFrom and WriteTo
 * share one field order: State, then for each optional a presence bool followed by the value only
 * when it is present. NetworkMessageFactory finds the public static Get by reflection to create
 * instances by name.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Shared.Network.Messages
{
    public sealed class AnimatableObjectCommand : INetworkMessage
    {
        /// <summary>
        /// ThreadStatic gives each thread its own stack, which starts null on every thread, so
        /// GetMessageFromPool creates it lazily.
        /// </summary>
        [ThreadStatic]
        private static Stack<AnimatableObjectCommand> _pool;
        /// <summary>
        /// Set by Recycle and cleared by Get and Clone, so a second Recycle on the same instance
        /// returns early instead of pushing it twice.
        /// </summary>
        private bool _recycled;

        public static AnimatableObjectCommand Get()
        {
            var message = GetMessageFromPool();
            message._recycled = false;
            return message;
        }

        private AnimatableObjectCommand()
        {
        }


        public System.Int32 State { get; set; }
        public Maybe<System.String> ObjectId { get; set; }
        public Maybe<System.UInt32> EntityId { get; set; }

        /// <summary>
        /// The copy is a separate pooled instance with its own Recycle.
        /// </summary>
        public AnimatableObjectCommand Clone()
        {
            var clone = GetMessageFromPool();
            clone._recycled = false;
            clone.State = State;
            clone.ObjectId = ObjectId;
            clone.EntityId = EntityId;
            return clone;
        }

        INetworkObject INetworkObject.Clone()
        {
            return Clone();
        }
        
        

        public void ReadFrom(IDataReader reader)
        {
            State = reader.ReadInt();
            {
                Maybe<System.String> value;
                // This is the presence flag from WriteTo; the string follows only when it is true.
                if (reader.ReadBool())
                {
                    value = Maybe<System.String>.Some(reader.ReadString());
                }
                else
                {
                    value = Maybe<System.String>.None;
                }

                ObjectId = value;
            }
            {
                Maybe<System.UInt32> value;
                if (reader.ReadBool())
                {
                    value = Maybe<System.UInt32>.Some(reader.ReadUInt());
                }
                else
                {
                    value = Maybe<System.UInt32>.None;
                }

                EntityId = value;
            }
        }

        public void WriteTo(IDataWriter writer)
        {
            writer.WriteInt(State);
            {
                var value = ObjectId;
                if (!value.TryGet(out var v))
                {
                    writer.WriteBool(false);
                }
                else
                {
                    writer.WriteBool(true);
                    writer.WriteString(v);
                }
            }
            {
                var value = EntityId;
                if (!value.TryGet(out var v))
                {
                    writer.WriteBool(false);
                }
                else
                {
                    writer.WriteBool(true);
                    writer.WriteUInt(v);
                }
            }
        }

        /// <summary>
        /// Marks the instance recycled even when ReturnToPool drops it, so later calls stay no-ops.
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

        private static AnimatableObjectCommand GetMessageFromPool()
        {
            var pool = _pool ?? (_pool = new Stack<AnimatableObjectCommand>());
            if (pool.Count <= 0)
            {
                return new AnimatableObjectCommand();
            }

            return pool.Pop();
        }

        private static void ReturnToPool(AnimatableObjectCommand obj)
        {
            var pool = _pool;
            if (pool is null)
            {
                return;
            }

            // The push happens while 100 or fewer are held, so a thread's stack tops out at 101
            // instances; any further instance is left for the garbage collector.
            if (pool.Count > 100)
            {
                return;
            }

            pool.Push(obj);
        }
    }
}
