/*
 * Model exposing five pointer events (down, up, enter, exit, click) as game events; nothing here
 * dispatches them.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentUIEvents : ModelComponentBase
    {
        public GameEvent<GameEventArgs> OnPointerDown { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnPointerUp { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnPointerEnter { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnPointerExit { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnPointerClick { get; } = new GameEvent<GameEventArgs>();
    }
}
