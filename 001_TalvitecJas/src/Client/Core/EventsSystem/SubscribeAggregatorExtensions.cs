/*
 * Extension methods adding shortcut subscription forms to SubscribeAggregator, plus redispatching
 * of a ModelComponentClicked's OnEvent.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.Core.EventsSystem
{
    public static class SubscribeAggregatorExtensions
    {
        public static void ListenEvent<TEventArgs>(this SubscribeAggregator subscribeAggregator,
            IGameEvent<TEventArgs> @event, System.Action handler)
            where TEventArgs : IEventArgs
        {
            // The wrapper lambda is a new delegate, so UnsubscribeEvent with the original Action
            // never matches it; only Unsubscribe removes it. A null handler makes each dispatch do
            // nothing.
            subscribeAggregator.ListenEvent(@event, (_, _) => handler?.Invoke());
        }

        public static void Redispatch(this SubscribeAggregator subscribeAggregator, ModelComponentClicked clicked, IGameEvent<GameEventArgs> eventRepeater)
        {
            subscribeAggregator.Redispatch(clicked.OnEvent, eventRepeater);
        }

        public static void RedispatchWithArg<TArg>(this SubscribeAggregator subscribeAggregator,
            ModelComponentClicked clicked, IGameEvent<GameEventSimpleArg<TArg>> eventRepeater, TArg arg)
        {
            // The arg is captured once here and sent on every click along with the click's sender;
            // a null repeater makes the forward a no-op.
            subscribeAggregator.ListenEvent(clicked.OnEvent, (dispatcher, _) =>
            {
                eventRepeater?.Dispatch(dispatcher, new GameEventSimpleArg<TArg>(arg));
            });
        }
    }
}
