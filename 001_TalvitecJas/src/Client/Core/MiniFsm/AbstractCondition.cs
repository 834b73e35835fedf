/*
 * Base for FSM transition conditions: it stores the source and target state names, and Check
 * raises IsMatched with itself when the subclass's IsMatch is true.
 */
using System;

namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public abstract class AbstractCondition : ICondition
	{
		protected AbstractCondition(string from, string to)
		{
			FromState = from;
			ToState = to;
		}

		public event Action<ICondition> IsMatched;

		public abstract bool IsMatch { get; }

		public string FromState { get; }
		public string ToState { get; }

		public virtual void Check()
		{
			if (IsMatch)
				FireIsMatched();
		}

		protected void FireIsMatched()
		{
			IsMatched?.Invoke(this);
		}
	}
}
