/*
 * Entitas system that exposes its events group and handles a read-only batch of event entities.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Events {
    public interface IEventSystem : ISystem {
        IGroup<EventsEntity> EventsGroup { get; }
        
        void Handle(IReadOnlyCollection<EventsEntity> events);
    }
}
