/*
 * Multicast event with two handler chains: every dispatch runs the early chain first and the
 * regular chain second, each in subscription order.
 */
namespace Talvitec.Jas.Client.Core.EventsSystem
{
	public class GameEvent<TEventArgs> : IGameEvent<TEventArgs>
		where TEventArgs : IEventArgs
	{
		#region Fields
		private MessageHandler<TEventArgs> _handlers;
		private MessageHandler<TEventArgs> _earlyHandlers;
		#endregion

		#region IGameEvent members
		public void AddEarlySubscription(MessageHandler<TEventArgs> handler) => _earlyHandlers += handler;

		public void RemoveEarlySubscription(MessageHandler<TEventArgs> handler) => _earlyHandlers -= handler;

		public void AddSubscription(MessageHandler<TEventArgs> handler) => _handlers += handler;

		public void RemoveSubscription(MessageHandler<TEventArgs> handler) => _handlers -= handler;
		
		/// <summary>
		/// Only the regular chain is searched; like the -= operators, Delegate.Remove drops the
		/// last matching occurrence.
		/// </summary>
		public void RemoveSubscription(System.Delegate handlerDelegate) =>
			_handlers = (MessageHandler<TEventArgs>) System.Delegate.Remove(_handlers, handlerDelegate);

		public void Clear()
		{
			// RemoveAll of a chain against itself leaves null, which Dispatch tolerates through
			// its null-conditional calls.
			_handlers = (MessageHandler<TEventArgs>) System.Delegate.RemoveAll(_handlers, _handlers);
			_earlyHandlers = (MessageHandler<TEventArgs>) System.Delegate.RemoveAll(_earlyHandlers, _earlyHandlers);
		}

		public void Dispatch(object dispatcher, TEventArgs args)
		{
			_earlyHandlers?.Invoke(dispatcher, args);
			_handlers?.Invoke(dispatcher, args);
		}
		
		/// <summary>
		/// Empty hooks for subclasses to override.
		/// </summary>
		public virtual void Init()
		{
			
		}

		public virtual void Uninit()
		{
			
		}

		#endregion
	}
}
