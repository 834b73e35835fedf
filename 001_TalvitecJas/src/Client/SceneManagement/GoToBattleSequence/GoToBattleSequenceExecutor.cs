/*
 * Runs an ordered array of go-to-battle steps as a coroutine, calling Initialize on every step
 * before executing any of them. It then calls Execute on the current step. Wait yields one frame
 * and runs the same step again. Continue moves to the next step in the same frame. Abort ends the
 * coroutine at once. Dispose disposes every step, whether or not the sequence ran.
 */
using System;
using Talvitec.Jas.Client.Core.Aggregators;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.SceneManagement.GoToBattleSequence
{
    public sealed class GoToBattleSequenceExecutor : IDisposable
    {
        private readonly IGoToBattleStep[] _steps;
        private readonly IProcessAggregator _processAggregator;

        public GoToBattleSequenceExecutor(IGoToBattleStep[] steps)
        {
            _steps = steps;
        }

        public System.Collections.IEnumerator StartProcess(Action onStepsFinished)
        {
            var stepIndex = 0;

            foreach (var step in _steps)
            {
                step.Initialize();
            }

            // Only Wait yields, so consecutive steps that return Continue all finish within one
            // frame.
            while (stepIndex < _steps.Length)
            {
                var result = _steps[stepIndex].Execute();
                
                switch (result)
                {
                    case GoToBattleStepResult.Wait:
                        yield return null;
                        break;
                    case GoToBattleStepResult.Continue:
                        stepIndex++;
                        break;
                    case GoToBattleStepResult.Abort:
                        // Abort exits without invoking onStepsFinished, so the caller's completion
                        // action is skipped.
                        yield break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            onStepsFinished?.Invoke();
        }

        public void Dispose()
        {
            foreach (var step in _steps)
            {
                step.Dispose();
            }
        }
    }
}
