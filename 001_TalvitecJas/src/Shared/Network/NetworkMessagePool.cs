/*
 * Keeps, per thread, one stack of messages for each message type and hands out a pooled instance
 * or a new one.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Network;
using UnityEngine;

namespace Talvitec.Jas.Shared.Network
{
    public static  class NetworkMessagePool
    {
        [ThreadStatic]
        private static Dictionary<Type, Stack<INetworkMessage>> _pool;

        public static TMessage Get<TMessage>() where TMessage : INetworkMessage
        {
            var pool = _pool ?? (_pool = new Dictionary<Type, Stack<INetworkMessage>>());
            var type = typeof(TMessage);
            if (!pool.TryGetValue(type, out var stack))
            {
                stack = new Stack<INetworkMessage>();
                pool.Add(type, stack);
            }

            // With nothing pooled, Activator.CreateInstance builds an instance; otherwise the top
            // stack entry is popped and cast.
            if (stack.Count <= 0)
            {
                return Activator.CreateInstance<TMessage>();
            }
            else
            {
                return (TMessage) stack.Pop();
            }
        }
    }
}
