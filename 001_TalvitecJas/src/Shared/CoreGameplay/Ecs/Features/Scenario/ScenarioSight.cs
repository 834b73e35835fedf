/*
 * Turns a scenario character's sight in yaw toward a direction and aims ahead of it. The sight is
 * a GameObject created lazily, stored on the scenario, and attached to the character as its Sight
 * if the character has none. Each call moves it to the camera when the scenario is a main player
 * and a camera exists, or to five units above the character otherwise. The turn is limited to
 * turnSpeed degrees per second, and the aim point is set 100 units along the new forward
 * direction.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Utils;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Scenario
{
    public static class ScenarioSight
    {
        private const float GenericPivotHeight = 5F;

        public static Transform LookInDirection(
            Scenario scenario,
            Contexts contexts,
            ClientEntity character,
            Transform characterTransform,
            Vector3 lookDirection,
            float turnSpeed,
            float deltaTime)
        {
            return LookInDirection(
                scenario,
                contexts,
                character,
                characterTransform,
                lookDirection,
                turnSpeed,
                deltaTime,
                out _);
        }
        
        public static Transform LookInDirection(
            Scenario scenario,
            Contexts contexts,
            ClientEntity character,
            Transform characterTransform,
            Vector3 lookDirection,
            float turnSpeed,
            float deltaTime,
            out float deltaAngle)
        {
            var lookPosition = (scenario.mainPlayer && contexts.client.hasCamera)
                ? contexts.client.camera.Camera.Camera.transform.position
                : characterTransform.position + Vector3.up * GenericPivotHeight;

            Transform sight;
            if (scenario.sight == null)
            {
                var go = new GameObject("Sight (scenario=" + scenario.playerName + "," 
                                        + $"character={character.entityIdentity.value})");
                
                sight = go.transform;
                sight.position = lookPosition;
                // A new sight starts out already facing the look direction, flattened onto the
                // ground plane.
                sight.LookAt(lookPosition + new Vector3(lookDirection.x, 0f, lookDirection.z) * 2f);
                scenario.sight = go;
            }
            else
            {
                sight = scenario.sight.transform;
            }
            
            if (!character.hasSight)
            {
                character.AddSight(scenario.sight.transform, true, false);
            }
            
            var oldDir = sight.forward;
            var newDir = lookDirection;
            var fwdAngle = Mathf.Atan2(oldDir.x, oldDir.z) * Mathf.Rad2Deg;
            var dirAngle = Mathf.Atan2(newDir.x, newDir.z) * Mathf.Rad2Deg;
            var rotToTarget = turnSpeed * deltaTime;
            // Yaw comes from Atan2(x, z), and DeltaAngle gives the shortest signed turn. Example:
            // a forward at 170 degrees and a target at -170 degrees give 20 degrees, clamped to 9
            // with turnSpeed 180 and a 0.05 s frame.
            var deltaAng = Mathf.Clamp(Mathf.DeltaAngle(fwdAngle, dirAngle), -rotToTarget, rotToTarget);

            sight.position = lookPosition;
            // Rotate works in local space by default, so this turns the sight around its own up
            // axis.
            sight.Rotate(Vector3.up, deltaAng);
            character.SetAimPoint(contexts.client, sight.position + sight.forward * 100f);
            // This value is the raw, unwrapped difference measured before the turn; in the example
            // above it is -340.
            deltaAngle = dirAngle - fwdAngle;
            return sight;
        }
    }
}
