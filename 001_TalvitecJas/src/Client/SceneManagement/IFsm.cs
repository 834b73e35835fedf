/*
 * State machine over IState objects. States are registered as instances or as factories, started
 * by type, switched with ToState, and stopped with Stop. ToState<TState, TData> requires TState to
 * implement IStateDataReceiver<TData> so that it can receive the data.
 */
using System;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;

namespace Talvitec.Jas.Client.SceneManagement
{
    public interface IFsm
    {
        /// <summary>
        /// Carries the IState that the machine intends to enter.
        /// </summary>
        GameEvent<GameEventSimpleArg<IState>> OnIntentEnterState { get; }
        void Start<TScene>() where TScene : IState;
        void Start(Type state);
        void Stop();

        void RegistryState(IState state);
        void RegistryState<T>(Func<T> state) where T : class, IState;
        void ToState(Type typeOfState);
        void ToState<TState>() where TState : IState;
        void ToState<TState, TData>(TData data) where TState : IState, IStateDataReceiver<TData>;
    }
}
