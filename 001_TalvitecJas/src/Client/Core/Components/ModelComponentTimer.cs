/*
 * Timer model with an observable TimeSpan value and an OnCountdownFinished event; nothing here
 * dispatches the event.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.ExtendedTypes;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class ModelComponentTimer : ModelComponentBase
    {
        public NotifierProperty<TimeSpan> Value { get; } = new NotifierProperty<TimeSpan>();
        public IGameEvent<GameEventArgs> OnCountdownFinished { get; } = new GameEvent<GameEventArgs>();
    }
}
