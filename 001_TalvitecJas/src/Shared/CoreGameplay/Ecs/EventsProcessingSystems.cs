using System;
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    /// <summary>
    /// Hands events to the event systems. Each system gets, in registration order, the events that
    /// entered its group since its last turn, each event once; an event destroyed in the meantime is
    /// skipped. The pipelines run this after every system step, so a system sees the events the
    /// previous one raised.
    /// </summary>
    public sealed class EventsProcessingSystems : IDisposable
    {
        private readonly List<(IEventSystem System, ICollector<EventsEntity> Collector)> _systems =
            new List<(IEventSystem, ICollector<EventsEntity>)>();
        private readonly List<EventsEntity> _buffer = new List<EventsEntity>();

        /// <summary>
        /// The event systems bring their own groups, so the contexts are not kept.
        /// </summary>
        public EventsProcessingSystems(Contexts contexts)
        {
        }

        public void Add(IEventSystem system)
        {
            _systems.Add((system, new Collector<EventsEntity>(system.EventsGroup, GroupEvent.Added)));
        }

        public void Execute()
        {
            foreach (var (system, collector) in _systems)
            {
                if (collector.count == 0)
                {
                    continue;
                }

                foreach (var entity in collector.collectedEntities)
                {
                    if (entity.isEnabled)
                    {
                        entity.Retain(this);
                        _buffer.Add(entity);
                    }
                }

                collector.ClearCollectedEntities();
                try
                {
                    if (_buffer.Count > 0)
                    {
                        system.Handle(_buffer);
                    }
                }
                finally
                {
                    foreach (var entity in _buffer)
                    {
                        entity.Release(this);
                    }

                    _buffer.Clear();
                }
            }
        }

        public void Dispose()
        {
            foreach (var (_, collector) in _systems)
            {
                collector.Deactivate();
            }

            _systems.Clear();
        }
    }
}
