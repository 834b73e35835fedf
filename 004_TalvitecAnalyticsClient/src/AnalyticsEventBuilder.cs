/*
 * Collects typed parameters for one event and hands the event to storage once. The constructor
 * fixes name, time and storage. Each Set validates its input, refuses changes after completion,
 * stores the value under its name replacing any earlier one, and returns the builder for chaining.
 * Complete wraps the parameters in an AnalyticsEvent, passes it to storage and then closes the
 * builder.
 */
using System;
using System.Collections.Generic;

namespace Talvitec.Analytics.Client
{
    public class AnalyticsEventBuilder: IAnalyticsEventBuilder
    {
        private readonly IAnalyticsEventsStorage _eventsStorage;
        /// <summary>
        /// Set by Complete; once it is true, every Set and any second Complete throw
        /// InvalidOperationException.
        /// </summary>
        private bool _completed;
        /// <summary>
        /// Passed by reference into the AnalyticsEvent on Complete; the _completed check keeps the
        /// builder from changing it afterwards.
        /// </summary>
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        
        public AnalyticsEventBuilder(string name, DateTime createdAt, IAnalyticsEventsStorage eventsStorage)
        {
            // A blank name such as "  " throws here, so CreateEvent fails before any globals are
            // applied.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event name cannot be null or empty", nameof(name));
            }

            Name = name;
            CreatedAt = createdAt;
            _eventsStorage = eventsStorage;
        }
        
        public string Name { get; }
        
        public DateTime CreatedAt { get; }
        
        public IAnalyticsEventBuilder Set(string name, int value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }

            // Argument checks run first, so on a completed builder a blank name still yields
            // ArgumentException rather than InvalidOperationException.
            if (_completed)
            {
                throw new InvalidOperationException("Event already completed and cannot be changed");
            }
            
            _parameters[name] = value;
            return this;
        }

        public IAnalyticsEventBuilder Set(string name, bool value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }

            if (_completed)
            {
                throw new InvalidOperationException("Event already completed and cannot be changed");
            }
            
            _parameters[name] = value;
            return this;
        }

        public IAnalyticsEventBuilder Set(string name, double value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }

            if (_completed)
            {
                throw new InvalidOperationException("Event already completed and cannot be changed");
            }
            
            _parameters[name] = value;
            return this;
        }

        public IAnalyticsEventBuilder Set(string name, string value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }
            
            // Blank string values are refused, so a string parameter is never null in a stored
            // event.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Event parameter value cannot be null or empty", nameof(value));
            }

            if (_completed)
            {
                throw new InvalidOperationException("Event already completed and cannot be changed");
            }
            
            _parameters[name] = value;
            return this;
        }
        
        public IAnalyticsEventBuilder Set(string name, DateTime value)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentException("Event parameter name cannot be null or empty", nameof(name));
            }
            
            // Only DateTimeKind.Utc passes; Local and Unspecified values, such as one from
            // DateTime.Now, throw.
            if (value.Kind != DateTimeKind.Utc)
            {
                throw new ArgumentException($"Event data and time value should be in UTC but {value.Kind} found", 
                    nameof(value));
            }

            if (_completed)
            {
                throw new InvalidOperationException("Event already completed and cannot be changed");
            }
            
            _parameters[name] = value;
            return this;
        }

        public void Complete()
        {
            if (_completed)
            {
                throw new InvalidOperationException("Event already completed");
            }

            // The flag is set after AddEvent, so if storage throws, the builder stays open and
            // Complete can be retried.
            _eventsStorage.AddEvent(new AnalyticsEvent(Name, CreatedAt, _parameters));
            _completed = true;
        }
    }
}
