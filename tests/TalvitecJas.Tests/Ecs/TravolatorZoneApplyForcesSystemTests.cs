using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.TravolatorZone;
using UnityEngine;
using Xunit;

namespace TalvitecJas.Tests.Ecs
{
    [Collection("Unity engine state")]
    public class TravolatorZoneApplyForcesSystemTests
    {
        /// <summary>A ground zone of the given priority: a 2 m box at the center, pushing along +z.</summary>
        private static TravolatorZone Zone(Contexts contexts, Vector3 center, int priority)
        {
            var go = new GameObject("zone");
            go.transform.position = center;
            var zone = go.AddComponent<TravolatorZone>();
            var bounds = go.AddComponent<BoxCollider>();
            bounds.size = new Vector3(2f, 2f, 2f);
            zone.bounds = bounds;
            zone.forceDirection = go.transform;
            zone.speed = 3f;
            zone.priority = priority;
            contexts.client.CreateEntity().AddTravolatorZone(zone);
            return zone;
        }

        /// <summary>
        /// A zone of higher priority elsewhere on the map does not keep the zone the character
        /// stands in from pushing it.
        /// </summary>
        [Fact]
        public void AHigherPriorityZoneElsewhereLeavesThePushOfTheZoneTheCharacterIsIn()
        {
            var contexts = new Contexts();
            Zone(contexts, new Vector3(50f, 0f, 0f), 2);
            Zone(contexts, Vector3.zero, 1);
            var character = contexts.client.CreateEntity();
            character.isLocalControl = true;
            character.AddView(null);
            character.AddPhysicsMoveBehaviourCollection(new System.Collections.Generic.Dictionary<PhysicsMoveBehaviourKind, IPhysicsMoveBehaviour>());
            character.AddPosition(Vector3.zero);
            character.AddGrounded(0.1f, 0.1f, default);

            new TravolatorZoneApplyForcesSystem(contexts).Execute();

            Assert.True(character.isPhysicsUnderExternalForces);
            Assert.Equal(new Vector3(0f, 0f, 3f), character.physicsExternalForces.forces[0]);
        }
    }
}
