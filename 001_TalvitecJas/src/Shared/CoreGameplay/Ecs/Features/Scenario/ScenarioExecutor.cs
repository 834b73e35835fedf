/*
 * Plays a scenario step by step. The constructor turns the scenario's steps into arrays holding
 * each master and its slaves, sorted by priority. Execute initialises the current step's processes
 * once, runs all of them on every call, and moves to the next step only when the master returns
 * Finished; slave results are ignored. Progress is mirrored into the scenario's currentStepIndex,
 * which becomes None after the last step. Execute returns false only when the index is already
 * past the end, which is one call after the last master finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioExecutor : IScenarioExecutor
    {
        private readonly Scenario _scenario;
        private readonly CcgActorId _actorId;

        private readonly Tuple<ScenarioStepBehaviour, ScenarioProcess[]>[] _steps;
        private int _currentStepIndex;
        private bool _initRequired;

        public ScenarioExecutor(Scenario scenario, CcgActorId actorId)
        {
            _scenario = scenario;
            _actorId = actorId;
            
            _currentStepIndex = 0;
            _initRequired = true;
            scenario.currentStepIndex = Maybe.Some(_currentStepIndex);
            _steps = OrderSteps(scenario);
        }

        public bool Execute(Contexts contexts, float time)
        {
            if (_currentStepIndex >= _steps.Length)
            {
                return false;
            }

            var (master, slaves) = _steps[_currentStepIndex];

            if (_initRequired)
            {
                // While its step is active, the master's GameObject name carries an "[A] " prefix.
                // The four characters are stripped again when the step ends.
                master.master.name = "[A] " + master.master.name;
                foreach (var process in slaves)
                {
                    process.Init(_scenario, contexts, _actorId);
                }

                _initRequired = false;
            }

            foreach (var process in slaves)
            {
                var resolution = process.Execute(_scenario, contexts, _actorId, time);
                // Processes run in priority order, so slaves can run before or after the master.
                // Returning on the master's Finished means any process sorted after it skips that
                // frame.
                if (process != master.master || resolution != ScenarioProcessResolution.Finished)
                {
                    continue;
                }

                master.master.name = master.master.name.Remove(0, 4);
                _currentStepIndex++;
                _initRequired = true;
                _scenario.currentStepIndex = _currentStepIndex >= _steps.Length 
                    ? Maybe<int>.None 
                    : Maybe.Some(_currentStepIndex);
                return true;
            }

            return true;
        }

        private static Tuple<ScenarioStepBehaviour, ScenarioProcess[]>[] OrderSteps(Scenario scenario)
        {
            var builder = new List<Tuple<ScenarioStepBehaviour, ScenarioProcess[]>>();
            foreach (var step in scenario.steps)
            {
                var master = new[] {step.master};
                // OrderBy is stable, so on equal priorities the master stays first and the slaves
                // keep their listed order. A null slaves array counts as empty.
                var slaves = master
                    .Concat(step.slaves ?? Enumerable.Empty<ScenarioProcess>())
                    .Select(a => new { priority = GetPriority(a, a == step.master), process = a })
                    .OrderBy(a => a.priority)
                    .Select(a => a.process)
                    .ToArray();
                
                builder.Add(Tuple.Create(step, slaves));
            }

            return builder.ToArray();
        }

        private static int GetPriority(ScenarioProcess scenarioProcess, bool isMaster)
        {
            // we want to set up look at process values before init other processes
            // because if we have look at infinity wait or move to point master
            // these processes will continue to check if character has sight
            // if it's not they will return indefinite resolution that will
            // stop main scenario loop
            if (scenarioProcess is ScenarioLookAtProcess)
            {
                return 0;
            }

            // Example: a master move process with no component gets 1, a look-at slave gets 0, a
            // fire slave with no component gets int.MaxValue, and a slave whose component says 5
            // gets 5. The resulting order is look-at, move, the priority-5 slave, then fire. A
            // negative component priority sorts ahead even of look-at processes.
            var component = scenarioProcess.GetComponent<ScenarioExecutionOrder>();
            // priority of spec assets usage	
            if (!component)
            {
                return isMaster ? 1 : int.MaxValue;
            }

            return component.priority;
        }
    }
}
