/*
 * A state built from delegates: optional enter and exit actions and an optional execute routine;
 * Fsm.RegisterState builds one from its delegate overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public class FsmSimpleState : FsmBaseState
	{
		private readonly Action _enterHandler;
		private readonly ShortExecuteState _executeProcess;
		private readonly Action _exitHandler;

		public FsmSimpleState(Action enterHandler, ShortExecuteState executeProcess, Action exitHandler)
		{
			_enterHandler = enterHandler;
			_executeProcess = executeProcess;
			_exitHandler = exitHandler;
		}

		protected override IEnumerator CustomExecute()
		{
			// With no execute routine the coroutine ends at once, and the state stays current
			// until a transition.
			if (_executeProcess == null)
				yield break;

			// The state passes itself, so the routine can call ChangeState on it.
			yield return _executeProcess.Invoke(this);
		}

		protected override void CustomEnter()
		{
			base.CustomEnter();
			_enterHandler?.Invoke();
		}

		protected override void CustomExit()
		{
			base.CustomExit();
			_exitHandler?.Invoke();
		}
	}
}
