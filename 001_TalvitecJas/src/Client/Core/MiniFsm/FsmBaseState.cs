/*
 * Base for FSM states. Fsm calls Enter, runs Execute as a coroutine and calls Exit when leaving.
 * ChangeState raises OnChangeState, which Fsm handles by launching the named state. The contexted
 * variant only stores a context object for subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public abstract class FsmContextedBaseState<TContext> : FsmBaseState
	{
		protected FsmContextedBaseState(TContext context)
		{
			Context = context;
		}

		protected TContext Context { get; }
	}

	public abstract class FsmBaseState
	{
		protected readonly SubscribeAggregator SubscribeAggregator = new SubscribeAggregator();

		public event Action<string> OnChangeState;

		protected abstract IEnumerator CustomExecute();

		public IEnumerator Execute()
		{
			yield return CustomExecute();
		}

		public void Enter()
		{
			CustomEnter();
		}

		/// <summary>
		/// Null means the state has no transition actions; Fsm skips them.
		/// </summary>
		public virtual List<FsmTransitionSettings> GetTransitionActions()
		{
			return null;
		}

		public void Exit()
		{
			// SubscribeAggregator is released before CustomExit runs.
			SubscribeAggregator.Unsubscribe();
			CustomExit();
		}

		public void ChangeState(string stateName)
		{
			OnChangeState?.Invoke(stateName);
		}

		public void ChangeState(Enum stateName)
		{
			OnChangeState?.Invoke(stateName.ToString());
		}

		protected virtual void CustomEnter()
		{
		}

		protected virtual void CustomExit()
		{
		}
	}
}
