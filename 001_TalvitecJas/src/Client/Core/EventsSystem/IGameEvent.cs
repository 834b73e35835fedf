/*
 * Event contract in two layers: the untyped base covers Init, Uninit and removal by raw Delegate,
 * and the generic one adds typed subscribe and unsubscribe, Dispatch with a sender and args, and
 * Clear.
 */
#region


#endregion

namespace Talvitec.Jas.Client.Core.EventsSystem
{
    using System;

    public interface IGameEvent
    {
        void Init();
        void Uninit();
        void RemoveSubscription(Delegate handlerDelegate);
    }

    public interface IGameEvent<TEventArgs> : IGameEvent
        where TEventArgs : IEventArgs
    {
        void AddSubscription(MessageHandler<TEventArgs> handler);
        void RemoveSubscription(MessageHandler<TEventArgs> handler);
        void Dispatch(object dispatcher, TEventArgs args);
        void Clear();
    }
}
