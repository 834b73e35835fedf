/*
 * Runs a sequence of steps as one scenario process. Each step has a master whose result decides
 * when to advance, plus slaves that run alongside it and whose results are ignored. A step is
 * initialized lazily on the first Execute that reaches it. A master of type
 * ScenarioRestartSubProcess sends the sequence back to the first step.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    /// <summary>
    /// Serializable so Unity can store the steps array on the component.
    /// </summary>
    [System.Serializable]
    public class ScenarioStepBehaviour
    {
        public ScenarioProcess master;
        public ScenarioProcess[] slaves;
    }
    
    public class ScenarioSubProcess : ScenarioProcess
    {
        [SerializeField] 
        public ScenarioStepBehaviour[] steps;
        
        private int _currentStepIndex;
        /// <summary>
        /// Set whenever the current step changes, so the next Execute initializes the master and
        /// slaves before running them.
        /// </summary>
        private bool _initRequired;
        
        /// <summary>
        /// Resetting here lets a nested sub-process start again from its first step each time its
        /// parent initializes it.
        /// </summary>
        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            Restart();
        }

        private void Restart()
        {
            _currentStepIndex = 0;
            _initRequired = true;
        }
        
        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            // An empty steps array, or passing the last step, finishes the process.
            if (_currentStepIndex >= steps.Length)
            {
                return ScenarioProcessResolution.Finished;
            }

            var currentStep = steps[_currentStepIndex];
            // The restart step runs nothing and returns Continue, and the next call initializes
            // step 0 again. For example, steps A, B, restart loop A then B forever.
            if (currentStep.master is ScenarioRestartSubProcess)
            {
                Restart();
                return ScenarioProcessResolution.Continue;
            }
            
            var slaves = currentStep.slaves;
            // Slaves may be null or empty.
            var hasSlaves = slaves is { Length: > 0 };
            if (_initRequired)
            {
                currentStep.master.Init(scenario, contexts, actorId);
                if (hasSlaves)
                {
                    for (var i = 0; i < slaves.Length; i++)
                    {
                        slaves[i].Init(scenario, contexts, actorId);
                    }
                }

                _initRequired = false;
            }

            var masterResolution = currentStep.master.Execute(scenario, contexts, actorId, deltaTime);
            // When the master finishes, the process advances and returns Continue without running
            // the slaves on that call. The next step starts on the following call.
            if (masterResolution == ScenarioProcessResolution.Finished)
            {
                _currentStepIndex++;
                _initRequired = true;
                return ScenarioProcessResolution.Continue;
            }
            
            if (hasSlaves)
            {
                for (var i = 0; i < slaves.Length; i++)
                {
                    slaves[i].Execute(scenario, contexts, actorId, deltaTime);
                }
            }

            return ScenarioProcessResolution.Continue;
        }
    }
}
