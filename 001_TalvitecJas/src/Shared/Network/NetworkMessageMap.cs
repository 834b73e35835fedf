/*
 * A two-way mapping between message type names and numeric codes, with both dictionaries kept in
 * step. Codes come either from a supplied name-to-code dictionary or from RegisterMessage, which
 * numbers new names by count in registration order. Enumeration yields the name-to-code pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Shared.Exceptions;

namespace Talvitec.Jas.Shared.Network
{
    public sealed class NetworkMessageMap : IEnumerable<KeyValuePair<string, uint>>
    {
        private readonly Dictionary<string, uint> _nameToCode;
        private readonly Dictionary<uint, string> _codeToName;

        public NetworkMessageMap()
        {
            _nameToCode = new Dictionary<string, uint>();
            _codeToName = new Dictionary<uint, string>();
        }

        /// <summary>
        /// Keeps the passed dictionary itself as the name side and builds the reverse; two names
        /// sharing a code make codeToName.Add throw.
        /// </summary>
        public NetworkMessageMap(Dictionary<string, uint> messageMap)
        {
            Ensure.NotNull(messageMap, nameof(messageMap));
            var codeToName = new Dictionary<uint, string>();
            foreach (var (name, code) in messageMap)
            {
                codeToName.Add(code, name);
            }

            _nameToCode = messageMap;
            _codeToName = codeToName;
        }

        public int MessagesCount => _nameToCode.Count;

        public uint GetMessageCode(Type messageType)
        {
            var messageName = messageType.Name;
            if (_nameToCode.TryGetValue(messageName, out var code))
            {
                return code;
            }
            
            throw new JasException($"Unknown network message (message_name={messageName})");
        }

        public void RegisterMessage(Type messageType)
        {
            var messageName = messageType.Name;
            if (_nameToCode.ContainsKey(messageName))
            {
                return;
            }

            // The code is the count before adding, so the first three registered types get 0, 1
            // and 2; registering a name again returns without change.
            var code = (uint) _nameToCode.Count;
            _nameToCode.Add(messageName, code);
            _codeToName.Add(code, messageName);
        }
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<KeyValuePair<string, uint>> GetEnumerator()
        {
            return _nameToCode.GetEnumerator();
        }

        /// <summary>
        /// NetworkMessageFactory calls this after it reads a ushort code from the stream.
        /// </summary>
        public string GetMessageName(uint messageCode)
        {
            if (_codeToName.TryGetValue(messageCode, out var messageName))
            {
                return messageName;
            }

            throw new JasException($"Unknown message code: {messageCode}");
        }
    }
}
