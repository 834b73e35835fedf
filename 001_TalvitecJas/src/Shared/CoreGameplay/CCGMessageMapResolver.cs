/*
 * Builds a NetworkMessageMap by scanning an assembly's types and registering each type that
 * implements INetworkMessage, unless the caller's exclude predicate rejects it. An error on a
 * single type is logged and that type is skipped, so one bad type does not stop the scan.
 */
using System;
using System.Reflection;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network;

namespace Talvitec.Jas.Shared.CoreGameplay
{
    public static class CcgMessageMapResolver
    {
        private static readonly ILog s_log = LogManager.CreateLog(typeof(CcgMessageMapResolver));
        
        private static readonly Type s_messageInterfaceType = typeof(INetworkMessage);

        public static NetworkMessageMap CollectFrom(Assembly assembly, Func<Type, bool> exclude)
        {
            var map = new NetworkMessageMap();

            var types = assembly.GetTypes();
            foreach(var type in types)
            {
                try
                {
                    // The interface is matched by its simple name only, not by its namespace.
                    if(type.GetInterface(s_messageInterfaceType.Name) is null)
                    {
                        continue;
                    }

                    if(exclude(type))
                    {
                        continue;
                    }

                    map.RegisterMessage(type);
                }
                catch(Exception e)
                {
                    s_log.Error(e, $"Unexpected error on resolve message map (type={type.FullName})");
                }
            }

            return map;
        }
    }
}
