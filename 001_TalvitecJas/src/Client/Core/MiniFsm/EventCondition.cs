/*
 * A condition driven by a game event. IsMatch is always false, so polling never fires it; it
 * raises IsMatched only when the subscribed event is raised.
 */
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public class EventCondition<TEventType> : AbstractCondition where TEventType : IEventArgs
	{
		public EventCondition(string from, string to, IGameEvent<TEventType> ev) : base(from, to)
		{
			ev.AddSubscription(Handler);
		}

		public override bool IsMatch => false;

		private void Handler(object sender, TEventType args)
		{
			FireIsMatched();
		}
	}
}
