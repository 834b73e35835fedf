/*
 * Computes launch velocity and gravity for a parabolic leap toward a destination, with the apex
 * scaled by straight-line distance, height difference included. Example with jumpDistance 35,
 * minJumpHeight 1 and maxJumpHeight 3: a 14-unit leap gives progress 0.4 and an apex 1.8 above the
 * character. Distances of 35 or more are clamped to the max height. ParabolicTrajectoryUtils
 * produces the result using jumpLateralSpeed.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Trajectories;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Leaper
{
    public static class LeaperAbilitySharedLogic
    {
        public static bool CalcJumpParams(
            LeaperAbilityComponent ability,
            ClientEntity character,
            Vector3 jumpDestinationPosition,
            out Vector3 jumpVelocity,
            out float jumpGravity)
        {
            var jumpDistance = ability.jumpDistance;
            var charactersPosition = character.position.value;
            var projection = (jumpDestinationPosition - charactersPosition).magnitude;
            var moveDistanceProgress = Mathf.InverseLerp(0, jumpDistance.value, projection);
            var controlPointHeight = Mathf.Lerp(ability.minJumpHeight.value, ability.maxJumpHeight.value, moveDistanceProgress);
            var maxHeight = charactersPosition.y + controlPointHeight;
            var lateralSpeed = ability.jumpLateralSpeed.value;
            return ParabolicTrajectoryUtils.CalcVelocityAndGravity(
                charactersPosition, jumpDestinationPosition, lateralSpeed, maxHeight, out jumpVelocity,
                out jumpGravity);
        }
    }
}
