/*
 * Builds messages from incoming bytes by name. Create scans one assembly for types that implement
 * INetworkMessage and keeps, for each short type name, a Holder that reflects the type's public
 * static Get. CreateMessage then reads a ushort code, turns it into a name through
 * NetworkMessageMap and fills a pooled instance from the same serializer. The map also keys
 * messages by Type.Name, so both sides match on short names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Talvitec.Jas.Shared.Exceptions;
using Talvitec.Jas.Shared.Logging;
using Talvitec.Jas.Shared.Network.Serialization;

namespace Talvitec.Jas.Shared.Network
{
    public class NetworkMessageFactory
    {
        private static readonly ILog Log = LogManager.CreateLog<NetworkMessageFactory>();
        private static readonly Type MessageInterfaceType = typeof(INetworkMessage);

        private readonly NetworkMessageMap _messageMap;
        private readonly Dictionary<string, Holder> _messages;

        public static NetworkMessageFactory Create(NetworkMessageMap messageMap)
        {
            var messages = new Dictionary<string, Holder>();
            var assembly = AssemblyLocator.GetAssembly();
            foreach (var type in assembly.GetTypes())
            {
                try
                {
                    // GetInterface matches by interface name, so any type implementing an
                    // interface called INetworkMessage is picked up.
                    if (type.GetInterface(MessageInterfaceType.Name) == null)
                    {
                        continue;
                    }

                    var name = type.Name;
                    // Dictionary.Add throws on a repeated short name; the catch logs the error and
                    // keeps the first type.
                    messages.Add(name, new Holder(type));
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Unexpected error on resolve message map (type={type.FullName})");
                }
            }

            return new NetworkMessageFactory(messageMap, messages);
        }

        private NetworkMessageFactory(NetworkMessageMap messageMap, Dictionary<string, Holder> messages)
        {
            _messageMap = messageMap;
            _messages = messages;
        }

        public INetworkMessage CreateMessage(MemStreamSerializer buff)
        {
            var messageCode = buff.ReadUShort();
            var messageName = _messageMap.GetMessageName(messageCode);

            if (!_messages.TryGetValue(messageName, out var messageHolder))
            {
                throw new JasException($"Can't create unknown message: {messageName}");
            }

            // The instance comes from the type's own pool, and Return sends it back through
            // Recycle.
            var message = messageHolder.Get();
            message.ReadFrom(buff);
            return message;
        }

        public void Return(INetworkMessage message)
        {
            message.Recycle();
        }

        private class Holder
        {
            private readonly MethodInfo _get;

            public Holder(Type messageType)
            {
                // Resolved once per type at scan time, so each CreateMessage call only pays for
                // Invoke.
                _get = messageType.GetMethod("Get", BindingFlags.Static | BindingFlags.Public);
            }

            public INetworkMessage Get()
            {
                return (INetworkMessage) _get.Invoke(null, null);
            }
        }
    }
}
