// Stands in for the meta server's RPC table: the request type of each RPC code, read from the
// 002 protocol's own codes (IRpcCodeProvider) and from 007's RcpCodeResolver.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Talvitec.Meta.Engine.Api.Protocol;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Transport;

namespace MetaServer
{
    public static class RpcRequestTypes
    {
        private static readonly Dictionary<RpcCode, Type> Types = Collect();

        public static Type Of(RpcCode rpcCode)
        {
            return Types.TryGetValue(rpcCode, out var type)
                ? type
                : throw new MetaEngineException($"Unexpected RPC code {rpcCode}.");
        }

        private static Dictionary<RpcCode, Type> Collect()
        {
            var resolver = new RcpCodeResolver();
            var types = new Dictionary<RpcCode, Type>();
            foreach (var type in typeof(RpcCode).Assembly.GetTypes().Where(t => t.IsNested && t.Name == "Request"))
            {
                if (typeof(IRpcCodeProvider).IsAssignableFrom(type))
                    // RpcCode() reads no field, so an uninitialized instance answers it.
                    types[((IRpcCodeProvider)RuntimeHelpers.GetUninitializedObject(type)).RpcCode()] = type;
                else
                    try
                    {
                        types[resolver.GetRpcCode(type)] = type;
                    }
                    catch (KeyNotFoundException)
                    {
                    }
            }
            return types;
        }
    }
}
