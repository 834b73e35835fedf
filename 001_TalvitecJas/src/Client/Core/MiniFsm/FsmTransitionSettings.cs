/*
 * Describes an action run when leaving a state: InThisState fires it only for a move to StateName,
 * and ButThisState fires it for a move to any other state.
 */
using System;

namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public class FsmTransitionSettings
	{
		public string StateName = String.Empty;
		public FsmTransitionCondition Condition;
		public Action Handler;

		public static FsmTransitionSettings GetInThisState(string stateName, Action handler) => new FsmTransitionSettings()
		{
			StateName = stateName,
			Condition = FsmTransitionCondition.InThisState,
			Handler = handler
		};

		public static FsmTransitionSettings GetButThisState(string stateName, Action handler) => new FsmTransitionSettings()
		{
			StateName = stateName,
			Condition = FsmTransitionCondition.ButThisState,
			Handler = handler
		};
	}
}
