#nullable enable
using System;
using Talvitec.Jas.Client.Core.EventsSystem;

namespace Talvitec.Jas.Client.SceneManagement
{
    /// <summary>
    /// Enter runs BeforeCustomEnter, CustomEnter and PostCustomEnter in that order. Exit runs
    /// CustomExit and PostCustomExit.
    /// </summary>
    public abstract class BaseState : IState
    {
        protected readonly string StateName;
        protected IFsm? fsm;

        protected readonly SubscribeAggregator SubscribeAggregator = new SubscribeAggregator();

        protected BaseState()
        {
            StateName = GetStateName(GetType());
        }

        static string GetStateName(Type type)
        {
            return type.Name;
        }

        public void SetFsm(IFsm newFsm)
        {
            fsm = newFsm;
        }

        public void Enter()
        {
            BeforeCustomEnter();
            CustomEnter();
            PostCustomEnter();
        }

        public void Exit()
        {
            CustomExit();
            PostCustomExit();
            // Runs last, so the exit overrides still have their subscriptions while they run.
            SubscribeAggregator.Unsubscribe();
        }

        /// <summary>
        /// The fsm! calls throw NullReferenceException if SetFsm was never called.
        /// </summary>
        protected void ChangeState(Type stateType)
        {
            fsm!.ToState(stateType);
        }

        protected void ChangeState<TState>() where TState : IState
        {
            fsm!.ToState<TState>();
        }

        protected void ChangeState<TState, TData>(TData data) where TState : IState, IStateDataReceiver<TData>
        {
            fsm!.ToState<TState, TData>(data);
        }

        /// Использовать эти методы для входа/выхода потомкам, т.к. их последовательность вызова может меняться в будущем.
        /// Также следует использовать, чтобы автоматически отписываться от ивентов в рамках стейта.
        /// Следует использовать CustomExit для отписки от событий, по возможности именно подпиской.
        protected virtual void CustomEnter() { }
        protected virtual void CustomExit() { }
        protected virtual void BeforeCustomEnter() { }
        protected virtual void PostCustomEnter() { }
        protected virtual void PostCustomExit() { }

    }
}
