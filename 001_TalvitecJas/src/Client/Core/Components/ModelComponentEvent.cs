/*
 * A generic model component that exposes one game event, typed by its argument type.
 */
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentEvent<TEvent> : ModelComponentBase where TEvent : IEventArgs
    {
        public GameEvent<TEvent> OnEvent { get; } = new GameEvent<TEvent>();
    }
}
