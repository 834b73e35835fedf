/*
 * GetSceneScenarios returns null for every scene name and environment.
 */
using Talvitec.Jas.Client.Settings;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public static class ScenarioUtils
    {
        public static GameObject GetSceneScenarios(string sceneName, GameEnvironment environment)
        {
            return null;
        }
    }
}
