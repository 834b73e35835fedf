/*
 * Holds the sort key that ScenarioExecutor reads to order a step's processes; lower values run
 * first.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioExecutionOrder : MonoBehaviour
    {
        public int priority;
    }
}
