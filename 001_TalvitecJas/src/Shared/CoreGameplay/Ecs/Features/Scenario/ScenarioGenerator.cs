/*
 * Builds scenario steps from a transform hierarchy. Processes are walked depth-first. Each process
 * not yet claimed becomes a step's master, and every unclaimed process below it becomes one of its
 * slaves; _processed ensures each transform is claimed only once. A sub-process found among the
 * slaves gets its own steps built from its subtree before the outer walk reaches those
 * descendants, so they belong to the sub-process rather than to the outer step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioGenerator
    {
        private readonly HashSet<Transform> _processed;

        private ScenarioGenerator()
        {
            _processed = new HashSet<Transform>();
        }

        public static ScenarioStepBehaviour[] GetStepsFrom(Transform source)
        {
            var generator = new ScenarioGenerator();
            return generator.GetSteps(source);
        }

        private ScenarioStepBehaviour[] GetSteps(Transform source)
        {
            var builder = new List<ScenarioStepBehaviour>();
            var processes = source.GetComponentsInChildren<ScenarioProcess>();
            foreach (var process in processes)
            {
                var processTransform = process.transform;
                // The set is keyed by transform, so a second process component on the same
                // GameObject is skipped.
                if (!_processed.Add(processTransform))
                {
                    continue;
                }

                var step = new ScenarioStepBehaviour
                {
                    master = process,
                    slaves = GetSlaves(processTransform)
                };

                builder.Add(step);
            }

            return builder.ToArray();
        }

        private ScenarioProcess[] GetSlaves(Transform source)
        {
            // The result includes the master's own transform, which is already claimed and is
            // therefore skipped.
            var processes = source.GetComponentsInChildren<ScenarioProcess>();
            if (processes == null || processes.Length == 0)
            {
                return Array.Empty<ScenarioProcess>();
            }

            var builder = new List<ScenarioProcess>();
            for (var i = 0; i < processes.Length; ++i)
            {
                var process = processes[i];
                var processTransform = process.transform;
                if (!_processed.Add(processTransform))
                {
                    continue;
                }

                if (process is ScenarioSubProcess subProcess)
                {
                    subProcess.steps = GetSteps(processTransform);	
                }

                builder.Add(process);
            }

            return builder.ToArray();
        }
    }
}
