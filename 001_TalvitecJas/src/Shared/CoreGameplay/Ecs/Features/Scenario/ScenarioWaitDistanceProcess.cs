/*
 * Scenario step that finishes once the actor's spawned character has covered a set path length
 * since Init. The length is summed step by step across Execute calls rather than measured as a
 * straight line. The step also finishes at once if the character's client entity is missing,
 * either at Init or later.
 */
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioWaitDistanceProcess : ScenarioProcess
    {
        /// <summary>
        /// Path length in world units.
        /// </summary>
        public float distance = 10;
        
        /// <summary>
        /// None records that the character was missing at Init, which makes the first Execute
        /// finish.
        /// </summary>
        private Maybe<Vector3> _lastPosition;
        /// <summary>
        /// Square of the running sum of per-call step lengths, compared against distance squared.
        /// </summary>
        private float _sqrDistance;
        /// <summary>
        /// Squared once in Init so Execute can compare squares.
        /// </summary>
        private float _sqrTargetDistance;
        
        public override void Init(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            var server = contexts.server.GetEntityWithActor(actorId);
            var client = contexts.client.GetEntityWithEntityIdentity(server.spawnedCharacter.CharacterId);
            if (client == null)
            {
                _lastPosition = Maybe<Vector3>.None;
                return;
            }
            
            _lastPosition = Maybe.Some(client.position.value);
            _sqrDistance = 0;
            _sqrTargetDistance = distance * distance;
        }

        public override ScenarioProcessResolution Execute(global::Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario.Scenario scenario, Contexts contexts, CcgActorId actorId, float deltaTime)
        {
            if (!_lastPosition.TryGet(out var lastPosition))
            {
                return ScenarioProcessResolution.Finished;
            }

            var server = contexts.server.GetEntityWithActor(actorId);
            var client = contexts.client.GetEntityWithEntityIdentity(server.spawnedCharacter.CharacterId);
            if (client == null)
            {
                return ScenarioProcessResolution.Finished;
            }

            var currentPosition = client.position.value;
            var sqrDistanceBetweenStepFrames = (currentPosition - lastPosition).sqrMagnitude;
            // Each call adds the length of this call's movement to the path length and stores its
            // square.
            var travelledDistance = Mathf.Sqrt(_sqrDistance) + Mathf.Sqrt(sqrDistanceBetweenStepFrames);
            _sqrDistance = travelledDistance * travelledDistance;
            _lastPosition = Maybe.Some(currentPosition);
            
            // Example with distance 10, so a target of 100: moves of 6 then 5 units give 36, then
            // (6+5)² = 121, so the second call finishes.
            return _sqrDistance >= _sqrTargetDistance ? ScenarioProcessResolution.Finished : ScenarioProcessResolution.Continue;
        }
    }
}
