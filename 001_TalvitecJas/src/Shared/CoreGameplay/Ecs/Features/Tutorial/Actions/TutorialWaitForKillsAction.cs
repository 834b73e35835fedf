/*
 * Behavior tree task that succeeds when none of the server actors with a listed name still has a
 * spawned character, and fails otherwise instead of waiting.
 */
using System;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialWaitForKillsAction : TutorialEcsActionBase
    {
        [UnityEngine.SerializeField] 
        private string[] _names;
		
        public override TaskStatus OnUpdate()
        {
            // Names that match no actor are ignored, so with no matching actors at all, All
            // returns true and the task succeeds.
            var isAllKilled = contexts.server
                .GetGroup(ServerMatcher.AllOf(ServerMatcher.Actor, ServerMatcher.PlayerName))
                .GetEntities()
                .Where(entity => _names.Contains(entity.playerName.name))
                .All(actorEntity => !actorEntity.hasSpawnedCharacter);

            if (isAllKilled)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
