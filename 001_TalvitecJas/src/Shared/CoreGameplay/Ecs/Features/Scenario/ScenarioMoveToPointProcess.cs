/*
 * Drives a character toward a destination using AI move input. The direction to the destination is
 * captured on the first Execute after Init and then kept fixed. Each frame that direction is
 * turned into the sight's local frame and fed in as move input. The process finishes if the
 * character is already within tolerance on that first frame, or once the current direction to the
 * destination points against the captured one, meaning the destination has been passed.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public class ScenarioMoveToPointProcess : ScenarioProcess, IMoveScenario
    {
        public Transform destination;
        public float tolerance = 0.1F;
        public float turnSpeed = 180f;
        private Maybe<Vector3> _moveDirection;
        private float _toleranceSqr;

        Transform IMoveScenario.Destination => (bool) destination ? destination : transform;

        public override void Init(Scenario scenario, Contexts contexts, CcgActorId actorId)
        {
            _moveDirection = Maybe<Vector3>.None;
            _toleranceSqr = tolerance * tolerance;
            // An unset destination is filled with this process's own transform, matching the
            // Destination property.
            destination = destination ? destination : transform;
        }

        public override ScenarioProcessResolution Execute(
            Scenario scenario,
            Contexts contexts,
            CcgActorId actorId,
            float deltaTime)
        {
            var actor = contexts.server.GetEntityWithActor(actorId);
            if (!actor.hasSpawnedCharacter)
            {
                return ScenarioProcessResolution.Finished;
            }

            var character = contexts.client.GetEntityWithEntityIdentity(actor.spawnedCharacter.CharacterId);
            if (character == null)
            {
                return ScenarioProcessResolution.Finished;
            }

            var me = (MonoBehaviour) character.view.Controller;
            var myTransform = me.transform;
            if (!_moveDirection.TryGet(out var md))
            {
                md = destination.position - myTransform.position;
                // The comparison is squared: the default tolerance 0.1 gives 0.01, so a start 0.08
                // away (0.0064) finishes at once. Tolerance is checked only here, before the
                // direction is cached.
                if (md.sqrMagnitude <= _toleranceSqr)
                {
                    return ScenarioProcessResolution.Finished;
                }

                md = md.normalized;
                _moveDirection = Maybe.Some(md);
            }

            var shouldMd = (destination.position - myTransform.position).normalized;
            if (!character.hasSight)
            {
                return ScenarioProcessResolution.Continue;
            }

            var localMdRaw = character.sight.transform.InverseTransformDirection(md);
            // The local direction is flattened to x and z and normalised, and casting the Vector2
            // to Vector3 puts the forward part in y. Example: a sight facing +Z with a +Z move
            // gives (0, 1, 0).
            var localMdDir = (Vector3) new Vector2(localMdRaw.x, localMdRaw.z).normalized;
            
            // converting global move direction into sight's local coordinates
            // making keyboard AI act like it's really a keyboard
            // input system will convert all this into crosshair relative global coordinates
            character.SetInputAi();
            character.SetInputMoveDirection(localMdDir);
            
            var dot = Vector3.Dot(shouldMd, md);
            
            // The dot product turns negative once the character has moved past the destination
            // along the fixed direction.
            return dot < 0 ? ScenarioProcessResolution.Finished : ScenarioProcessResolution.Continue;
        }
    }
}
