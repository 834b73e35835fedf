/*
 * Holds typed global properties and starts events that carry them. Each SetGlobalProperty overload
 * stores into its own per-type dictionary and replaces any earlier value under that name for that
 * type. CreateEvent builds an AnalyticsEventBuilder stamped with the time factory's UtcNow, copies
 * every global into it, and gives it the shared storage so that the caller's Complete adds the
 * event there. Flush forwards to that same storage.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Analytics.Client
{
    public class AnalyticsClient : IAnalyticsClient
    {
        private readonly IAnalyticsEventsStorage _eventsStorage;
        private readonly IAnalyticsTimeFactory _timeFactory;
        /// <summary>
        /// Globals are kept per type, so one name can exist in several dictionaries at once;
        /// EnrichWithGlobalProperties decides which value wins.
        /// </summary>
        private readonly Dictionary<string, int> _intGlobals = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> _boolGlobals = new Dictionary<string, bool>();
        private readonly Dictionary<string, double> _doubleGlobals = new Dictionary<string, double>();
        private readonly Dictionary<string, string> _stringGlobals = new Dictionary<string, string>();
        private readonly Dictionary<string, DateTime> _dtGlobals = new Dictionary<string, DateTime>();
        
        public AnalyticsClient(IAnalyticsEventsStorage eventsStorage, IAnalyticsTimeFactory timeFactory)
        {
            _eventsStorage = eventsStorage ?? throw new ArgumentNullException(nameof(eventsStorage));
            _timeFactory = timeFactory;
        }

        public void SetGlobalProperty(string name, int value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }
            _intGlobals[name] = value;
        }

        public void SetGlobalProperty(string name, bool value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }
            _boolGlobals[name] = value;
        }

        public void SetGlobalProperty(string name, double value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }
            _doubleGlobals[name] = value;
        }

        public void SetGlobalProperty(string name, string value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }

            // Unlike the other overloads, a string global must also be non-blank, which matches
            // the builder's string Set.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Event parameter value cannot be null or empty", nameof(value));
            }
            
            _stringGlobals[name] = value;
        }

        /// <summary>
        /// Any DateTimeKind is accepted here, but the builder's DateTime Set requires UTC, so a
        /// non-UTC global makes each later CreateEvent throw ArgumentException.
        /// </summary>
        public void SetGlobalProperty(string name, DateTime value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }
            _dtGlobals[name] = value;
        }

        public IAnalyticsEventBuilder CreateEvent(string eventName)
        {
            // The event time is taken here, not at Complete, and the builder constructor checks
            // eventName.
            var builder = new AnalyticsEventBuilder(eventName, _timeFactory.UtcNow(), _eventsStorage);
            // Globals go in before the caller sets its own parameters, so a Set on the returned
            // builder with the same name overwrites the global.
            EnrichWithGlobalProperties(builder);
            return builder;
        }
        
        public void Flush()
        {
            _eventsStorage.Flush();
        }

        /// <summary>
        /// Types are applied in the order int, bool, double, string, DateTime, and each Set
        /// overwrites the same key; a name set both as int 1 and string "a" ends up as "a".
        /// </summary>
        private void EnrichWithGlobalProperties(IAnalyticsEventBuilder eventBuilder)
        {
            foreach (var item in _intGlobals)
            {
                eventBuilder.Set(item.Key, item.Value);
            }

            foreach (var item in _boolGlobals)
            {
                eventBuilder.Set(item.Key, item.Value);
            }

            foreach (var item in _doubleGlobals)
            {
                eventBuilder.Set(item.Key, item.Value);
            }

            foreach (var item in _stringGlobals)
            {
                eventBuilder.Set(item.Key, item.Value);
            }
            
            foreach (var item in _dtGlobals)
            {
                eventBuilder.Set(item.Key, item.Value);
            }
        }
    }
}
