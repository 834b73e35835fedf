/*
 * Maps event paths to bound event sources and routes events to them. Pass records each event with
 * its path in the parallel Events and Paths lists and then applies it, while Replay applies
 * without recording, so saved envelopes can rebuild state. Bindings also track child paths, so
 * Unbind detaches a whole subtree. Restore mode relaxes the duplicate-binding check,
 * GetRegisteredEvents exports the recorded events as envelopes, and Reset clears the recorded
 * events but keeps the bindings.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using static Talvitec.Meta.Engine.Core.Engine.Model.BundleValue;

namespace Talvitec.Meta.Engine.Core.Engine.EventSourcing
{
    public sealed class EventsRegistry
    {
        /// <summary>
        /// Blocks Pass only; Replay, Bind and Unbind still work on a readonly registry.
        /// </summary>
        readonly bool _readonly;
        readonly Dictionary<EventPath, Holder> _eventSources = new Dictionary<EventPath, Holder>();
        
        /// <summary>
        /// While set, Bind replaces an existing binding instead of throwing.
        /// </summary>
        bool _restore;
        
        /// <summary>
        /// Events[i] was passed at Paths[i]; Pass appends to both together, and Reset clears both.
        /// </summary>
        public readonly List<IEvent> Events = new List<IEvent>();
        public readonly List<EventPath> Paths = new List<EventPath>();

        public EventsRegistry(bool @readonly = false)
        {
            _readonly = @readonly;
        }
        
        public void Bind(EventPath path, IEventSource source)
        {
            if (!_restore)
            {
                if (_eventSources.TryGetValue(path, out _))
                {
                    throw new MetaEngineException($"Path '{path}' already bind to other source.");
                }
            }

            var holder = new Holder
            {
                Source = Maybe.Some(source),
            };

            // Overwrites any existing holder, which in restore mode also drops that holder's child
            // set.
            _eventSources[path] = holder;

            if (!path.Parent.TryGet(out var parent))
            {
                return;
            }

            // Children directly under Root are not recorded in any child set.
            if (parent == EventPath.Root)
            {
                return;
            }

            if (!_eventSources.TryGetValue(parent, out var parentHolder))
            {
                parentHolder = new Holder
                {
                    Source = Maybe<IEventSource>.None
                };
            }
            
            var children = parentHolder.Children;
            if (children is null)
            {
                children = new HashSet<EventPath>();
                parentHolder.Children = children;
            }
            
            // The HashSet ignores a path bound again under the same parent.
            children.Add(path);
        }
        
        public void Unbind(EventPath path)
        {
            if (!_eventSources.TryGetValue(path, out var holder))
            {
                throw new MetaEngineException($"Path '{path}' not bind to any source.");
            }
            
            var sourceMaybe = holder.Source;

            if (!sourceMaybe.TryGet(out var eventSource))
            {
                throw new MetaEngineException($"Path '{path}' not bind to any source.");
            }
            
            // Removed before the children are unbound: each child's Unbind then finds no holder
            // for this parent and returns early, so it never changes the Children set being
            // enumerated here.
            _eventSources.Remove(path);
            
            eventSource.Unbind();
            
            var children = holder.Children;
            if (children != null)
            {
                foreach (var child in children)
                {
                    // Recursion detaches the whole subtree, depth first.
                    Unbind(child);
                }
            }
            
            if (!path.Parent.TryGet(out var parent))
            {
                return;
            }

            if (parent == EventPath.Root)
            {
                return;
            }

            if (!_eventSources.TryGetValue(parent, out var parentHolder))
            {
                return;
            }
            
            var parentChildren = parentHolder.Children;
            if (parentChildren is null)
            {
                return;
            }
            
            // Keeps the parent's child set in step when a single child is unbound directly.
            parentChildren.Remove(path);
        }

        public void Replay(EventEnvelope envelope)
        {
            Replay(envelope.Path, envelope.Event);
        }

        /// <summary>
        /// Unlike Pass, ignores the readonly flag and records nothing, so replaying saved events
        /// does not add them to Events.
        /// </summary>
        public void Replay(EventPath path, IEvent e)
        {
            if (!_eventSources.TryGetValue(path, out var holder))
            {
                throw new MetaEngineException($"Event source does not found (source={path})");
            }
            
            var sourceMaybe = holder.Source;

            if (!sourceMaybe.TryGet(out var eventSource))
            {
                throw new MetaEngineException($"Event source does not found (source={path})");
            }

            eventSource.Apply(e);
        }

        public void Pass(EventPath path, IEvent e)
        {
            if (_readonly)
            {
                throw new InvalidOperationException("Model is readonly");
            }

            if (!_eventSources.TryGetValue(path, out var holder))
            {
                throw new MetaEngineException($"Event source does not found (source={path})");
            }
            
            var sourceMaybe = holder.Source;

            if (!sourceMaybe.TryGet(out var eventSource))
            {
                throw new MetaEngineException($"Event source does not found (source={path})");
            }

            // Recorded before Apply, so an event whose Apply throws still stays in the lists.
            Paths.Add(path);
            Events.Add(e);

            eventSource.Apply(e);
        }

        public int GetRegisteredEvents(ref EventEnvelope[] result)
        {
            var events = Events;
            var paths = Paths;

            // The caller's array is reused only when its length equals the event count; otherwise
            // a new one is returned through ref.
            if (result == null || result.Length != events.Count)
            {
                result = new EventEnvelope[events.Count];
            }
            
            for (var i = 0; i < events.Count; i++)
            {
                var e = events[i];
                if (e is BundleSetValueEvent setValueEvent)
                {
                    if (setValueEvent.Value is BundleAsBundleValue bundleAsBundleValue)
                    {
                        // An event carrying a bundle value is exported with the result of
                        // CreateSnapshot on that bundle rather than the bundle held by the
                        // recorded event; other events are exported as recorded.
                        e = new BundleSetValueEvent(setValueEvent.Key, bundleAsBundleValue.Value.CreateSnapshot());
                        result[i] = new EventEnvelope(paths[i], e);
                        continue;
                    }
                }
                result[i] = new EventEnvelope(paths[i], e);
            }

            return events.Count;
        }

        public void DumpEventsWith(Action<string> println)
        {
            if (Paths.Count == 0)
            {
                return;
            }
            
            var table = new PrintableTable();

            for (var i = 0; i < Paths.Count; i++)
            {
                // Rows are numbered from 1, giving for example "1:", the path and the event text.
                table.Add(new [] { $"{i+1}:", Paths[i].ToString(), Events[i].ToString()});
            }
            
            table.Dump(println);
        }

        public void Reset()
        {
            Paths.Clear();
            Events.Clear();
        }

        public void RemoveBindings()
        {
            // Unbinds every source still held but leaves Events and Paths untouched.
            foreach (var (_ , holder) in _eventSources)
            {
                if(holder.Source.TryGet(out var eventSource))
                {
                    eventSource.Unbind();
                }
            }
            
            _eventSources.Clear();
        }

        public void EnableRestoreMode()
        {
            _restore = true;
        }

        public void DisableRestoreMode()
        {
            _restore = false;
        }

        /// <summary>
        /// One entry per bound path: its source, or None, and the lazily created set of child paths
        /// bound beneath it.
        /// </summary>
        private sealed class Holder
        {
            public HashSet<EventPath> Children;
            public Maybe<IEventSource> Source;
        }
    }
}
