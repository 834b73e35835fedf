/*
 * Runs a finite state machine whose states are keyed by the full name of their type. States are
 * registered either as ready instances or as factories that build one instance on first use and
 * reuse it afterwards. Every registered state receives this machine through SetFsm. A transition
 * exits the current state, fetches the next one, optionally passes it data, raises
 * OnIntentEnterState and only then calls Enter. Stop exits the current state without entering
 * another.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Shared.Logging;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class Fsm : IFsm
    {
        /// <summary>
        /// Maps a state id to a getter that returns the same instance on every call, whichever
        /// registration form was used.
        /// </summary>
        private readonly Dictionary<string, Func<IState>> _states = new Dictionary<string, Func<IState>>();
        /// <summary>
        /// A single argument object is reused for every dispatch, and its Value is overwritten on
        /// each transition.
        /// </summary>
        private readonly GameEventSimpleArg<IState> _args = new GameEventSimpleArg<IState>(null);
        private static readonly ILog Log = LogManager.CreateLog<Fsm>();

        private IState _currentState;

        public GameEvent<GameEventSimpleArg<IState>> OnIntentEnterState { get; } = new GameEvent<GameEventSimpleArg<IState>>();


        public void Start<TScene>() where TScene : IState
        {
            Start(typeof(TScene));
        }

        public void Start(Type state)
        {
            ToState(state);
        }

        public void RegistryState(IState state)
        {
            state.SetFsm(this);
            var stateId = GetStateId(state.GetType());
            // The key comes from the runtime type, so later ToState calls must name that concrete
            // type. Registering the same type twice makes Dictionary.Add throw.
            _states.Add(stateId, () => state);
        }

        public void RegistryState<T>(Func<T> state) where T : class, IState
        {
            // This one-slot array is the cache captured by the lambda below, so the factory runs
            // only on the first lookup.
            var stateInstance = new T[1];

            var stateId = GetStateId(typeof(T));

            _states.Add(stateId, () =>
            {
                if (stateInstance[0] != null)
                    return stateInstance[0];

                var currentState = state();
                currentState.SetFsm(this);
                stateInstance[0] = currentState;
                return currentState;
            });
        }

        public void Stop()
        {
            StopCurrentState();
        }

        public void ToState<TState>() where TState : IState
        {
            InnerToState(typeof(TState));
        }

        public void ToState(Type nextState)
        {
            InnerToState(nextState);
        }

        public void ToState<TState, TData>(TData data)
          where TState : IState, IStateDataReceiver<TData>
        {
            Type stateType = typeof(TState);
            
            var stateId = GetStateId(stateType);
            // Fetching the state here returns the same cached instance that InnerToState will
            // take, so the data reaches the state that is entered. SetStateData runs after the old
            // state exits and before Enter.
            IState state = _states[stateId].Invoke();

            InnerToState(stateType, () => ((IStateDataReceiver<TData>)state).SetStateData(data));
        }

        private void StopCurrentState()
        {
            if (_currentState != null)
            {
                Log.Debug("FSM exit state: " + _currentState.GetType().Name);
                _currentState.Exit();
                _currentState = null;
            }
        }

        private void InnerToState(Type nextState, Action beforeEnter = null)
        {
            StopCurrentState();

            Log.Debug("FSM enter state: " + nextState.Name);
            var stateId = GetStateId(nextState);
            // If the type was never registered, the indexer throws KeyNotFoundException after the
            // previous state has already exited.
            _currentState = _states[stateId].Invoke();

            beforeEnter?.Invoke();

            _args.Value = _currentState;
            OnIntentEnterState.Dispatch(this, _args);
            _currentState.Enter();
        }

        private static string GetStateId(Type type)
        {
            return type.FullName;
        }
    }
}
