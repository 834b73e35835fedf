/*
 * Runs a string-keyed state machine on coroutines, with enum overloads converted through ToString.
 * Launch starts a polling loop once and enters the first state. Each frame, the loop checks the
 * conditions registered for the current state, and a match switches to that condition's ToState.
 * LaunchState stops the current state's coroutine, calls Exit and detaches all conditions. It then
 * runs the left state's transition actions, calls Enter on the new state and starts its Execute
 * coroutine. A state can also switch by raising OnChangeState, and errors from the coroutines go
 * to the error handler.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.ErrorsHandling;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;
using System.Collections.Generic;

namespace Talvitec.Jas.Client.Core.MiniFsm
{
	public class Fsm
	{
		public Fsm(ICoroutineManager coroutineManager, IErrorHandler errorHandler)
		{
			_coroutineManager = coroutineManager;
			// Both fields hold the same manager; state Execute coroutines start through
			// _selfCoroutineManager and the polling loop through _coroutineManager.
			_selfCoroutineManager = coroutineManager;
			_errorHandler = errorHandler;
		}

		private FsmBaseState _currentState;
		private ICoroutineProcessor _currentStateProcess;
		private readonly ICoroutineManager _coroutineManager;
		private readonly IErrorHandler _errorHandler;

		private readonly ICoroutineManager _selfCoroutineManager;

		private readonly Dictionary<string, FsmBaseState> _states = new Dictionary<string, FsmBaseState>();

		private readonly Dictionary<string, List<FsmTransitionSettings>> _transitionSettings =
			new Dictionary<string, List<FsmTransitionSettings>>();

		private readonly Dictionary<string, List<ICondition>> _conditions = new Dictionary<string, List<ICondition>>();
		private ICoroutineProcessor _fsmProcess;
		public string CurrentStateName { get; private set; } = String.Empty;

		#region Публичные методы

		public void RegisterState(string stateId, FsmBaseState state)
		{
			state.OnChangeState += LaunchState;
			// A duplicate state id makes Dictionary.Add throw.
			_states.Add(stateId, state);
			// This may store null, the base GetTransitionActions default; InvokeTransitionsActions
			// checks for it.
			_transitionSettings.Add(stateId, state.GetTransitionActions());
		}

		public void RegisterState(Enum stateId, ShortExecuteState execute, Action enterHandler = null,
			Action exitHandler = null)
		{
			RegisterState(stateId.ToString(), execute, enterHandler, exitHandler);
		}

		public void RegisterState(Enum stateId, FsmBaseState state)
		{
			RegisterState(stateId.ToString(), state);
		}

		public void RegisterTransition(Enum fromState, Enum toState, ICondition condition)
		{
			RegisterTransition(fromState.ToString(), toState.ToString(), condition);
		}

		public void RegisterTransition(Enum fromState, Enum toState, Condition conditionHandler)
		{
			RegisterTransition(fromState.ToString(), toState.ToString(), conditionHandler);
		}

		public void Launch(Enum stateName)
		{
			Launch(stateName.ToString());
		}

		public void RegisterState(string stateId, ShortExecuteState execute, Action enterHandler = null,
			Action exitHandler = null)
		{
			var simpleState = new FsmSimpleState(enterHandler, execute, exitHandler);
			RegisterState(stateId, simpleState);
		}

		public void RegisterTransition(string fromState, string toState, ICondition condition)
		{
			// Conditions are grouped by source state only; the target used later is
			// condition.ToState, and the toState argument is not stored.
			if (!_conditions.ContainsKey(fromState))
				_conditions[fromState] = new List<ICondition>();

			_conditions[fromState].Add(condition);
		}

		public void RegisterTransition(string fromState, string toState, Condition conditionHandler)
		{
			var condition = new SimpleCondition(conditionHandler, fromState, toState);
			RegisterTransition(fromState, toState, condition);
		}

		public void Launch(string stateName)
		{
			// At most one polling loop runs: a second Launch throws until Stop clears _fsmProcess.
			if (_fsmProcess == null)
				_fsmProcess = _coroutineManager.StartCoroutine(Process(), HandleException);
			else
				throw new Exception($"FSM already started. State: {stateName}");

			LaunchState(stateName);
		}

		public void Stop()
		{
			if (_fsmProcess != null)
			{
				_fsmProcess.Stop();
				_fsmProcess = null;
			}

			StopCurrentState();
		}

		public void LaunchState(Enum stateName) => LaunchState(stateName.ToString());

		public void LaunchState(string stateName)
		{
			if (_fsmProcess == null) throw new Exception("FsmProcess == null. Is you try first start fsm, please use 'Launch' method. State: " + stateName);

			var wasChangedState = _currentState != null;
			var prevState = wasChangedState ? CurrentStateName : String.Empty;

			//WasChangeState refreshed after this method is called, store value for use after this method end
			StopCurrentState();

			// Skipped on the first launch. Otherwise the previous state's transition actions run
			// after its Exit and before the new state's Enter.
			if (wasChangedState)
				InvokeTransitionsActions(prevState, stateName);

			// An unregistered name throws KeyNotFoundException here, after the previous state has
			// already exited.
			_currentState = _states[stateName];
			CurrentStateName = stateName;

			// Only the new state's conditions are subscribed, so a condition triggers a transition
			// only while its source state is current.
			if (_conditions.TryGetValue(stateName, out var conditionsList))
				foreach (var condition in conditionsList)
					condition.IsMatched += HandleMatchedCondition;

			var launchedState = _currentState;

			launchedState.Enter();
			// Enter may call ChangeState and so re-enter LaunchState. If state A's Enter switches
			// to B, B is entered and its coroutine started. Back here, _currentState is B rather
			// than A, so A's Execute never starts.
			if (launchedState == _currentState)
				_currentStateProcess =
					_selfCoroutineManager.StartCoroutine(_currentState.Execute(), HandleException);
		}

		public void TryLaunchState(string stateName)
		{
			// Without this check, launching the current state again would exit and re-enter it.
			if (stateName != CurrentStateName)
				LaunchState(stateName);
		}

		public void TryLaunchState(Enum stateName) => TryLaunchState(stateName.ToString());

		#endregion

		private void InvokeTransitionsActions(string prevStateName, string stateName)
		{
			// Transition actions belong to the state being left. Given InThisState for B and
			// ButThisState for B, moving to B runs only the first, and moving to C runs only the
			// second.
			var list = _transitionSettings[prevStateName];
			if (list != null)
				foreach (var setting in list)
					switch (setting.Condition)
					{
						case FsmTransitionCondition.InThisState:
							if (setting.StateName == stateName)
								setting.Handler?.Invoke();
							break;
						case FsmTransitionCondition.ButThisState:
							if (setting.StateName != stateName)
								setting.Handler?.Invoke();
							break;
					}
		}

		private void StopCurrentState()
		{
			if (_currentState != null)
			{
				if (_currentStateProcess != null)
				{
					_currentStateProcess.Stop();
					_currentStateProcess = null;
				}

				_currentState.Exit();
				_currentState = null;
				CurrentStateName = string.Empty;

				// Detaches from the conditions of every state, not only the one being left;
				// removing a handler that was never attached does nothing.
				foreach (var (_, conditionsList) in _conditions)
				foreach (var condition in conditionsList)
					condition.IsMatched -= HandleMatchedCondition;
			}
		}

		private IEnumerator Process()
		{
			while (true)
			{
				// Each frame only the current state's conditions are polled, in registration
				// order. The first whose IsMatch is true calls Check, which re-reads IsMatch and
				// raises IsMatched, leading to LaunchState. The break allows at most one
				// transition per frame.
				if (_conditions.TryGetValue(CurrentStateName, out var conditionsList))
					foreach (var condition in conditionsList)
						if (condition.IsMatch)
						{
							condition.Check();
							break;
						}

				yield return null;
			}
		}

		private void HandleMatchedCondition(ICondition condition)
		{
			LaunchState(condition.ToState);
		}

		/// <summary>
		/// Exceptions from the polling loop and from state coroutines all reach the error handler.
		/// </summary>
		private void HandleException(object enumerator, Exception exception)
		{
			_errorHandler.Process(exception);
		}
	}
}
