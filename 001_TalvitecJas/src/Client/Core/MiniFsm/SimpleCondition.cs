/*
 * Adapts a Condition delegate to a transition condition; the delegate is called each time IsMatch
 * is read.
 */
namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public class SimpleCondition : AbstractCondition
	{
		private readonly Condition _condition;

		public SimpleCondition(Condition condition, string from, string to) : base(from, to)
		{
			_condition = condition;
		}

		public override bool IsMatch => _condition();
	}
}
