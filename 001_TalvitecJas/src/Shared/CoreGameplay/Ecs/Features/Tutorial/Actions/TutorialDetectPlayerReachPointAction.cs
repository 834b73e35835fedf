/*
 * Behavior tree action that returns Running until the local player's character is inside a
 * configured collider's bounds, and then returns Success. OnStart looks up the character's
 * transform once, and each OnUpdate only tests that position.
 */
using System;
using System.Linq;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Tutorial.Actions
{
    [Serializable]
    [TaskCategory("JAS/Tutorial")]
    public sealed class TutorialDetectPlayerReachPointAction : TutorialEcsActionBase
    {
        [SerializeField]
        private Collider _collider;
        
        private Transform _player;

        public override void OnStart()
        {
            base.OnStart();

            var playerId = contexts.client.localPlayer.Id;
            var playerEntities = contexts.client.GetEntitiesWithOwnerId(playerId);
            // First throws if the local player owns no entity that has a character component.
            var playerEntity = playerEntities.First(entity => entity.hasCharacter);
            _player = playerEntity.view.Controller.Transform;
        }

        public override TaskStatus OnUpdate()
        {
            // Collider bounds are the axis-aligned box around the collider. For a rotated or
            // non-box collider, this box can cover more space than the collider's own shape.
            if (!_collider.bounds.Contains(_player.position))
            {
                return TaskStatus.Running;
            }

            return TaskStatus.Success;
        }
    }
}
