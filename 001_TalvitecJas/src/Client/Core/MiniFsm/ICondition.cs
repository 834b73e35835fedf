/*
 * FSM transition condition that names its from and to states, is evaluated by Check, exposes
 * IsMatch and has an IsMatched event carrying an ICondition.
 */
#region

using System;

#endregion

namespace Talvitec.Jas.Client.Core.MiniFsm
{
    public enum FsmTransitionCondition
    {
        InThisState,
        ButThisState
    }

    public interface ICondition
    {
        event Action<ICondition> IsMatched;

        void Check();

        string FromState { get; }
        string ToState { get; }
        bool IsMatch { get; }
    }
}
