/*
 * A model component with separate hit and kill game events, both carrying empty arguments.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.Components
{
    public class ModelComponentHitVisualizer : ModelComponentBase
    {
        public GameEvent<GameEventArgs> OnHit { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnKill { get; } = new GameEvent<GameEventArgs>();
    }
}
