/*
 * Each frame, copies the followed object's transform position onto every entity that has both
 * Following and Position. When the entity has a Direction, the transform's forward vector is
 * copied onto it too. Entities whose followed object compares equal to null are skipped and keep
 * their last position and direction.
 */
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public sealed class ObjectFollowingSystem: IExecuteSystem
    {
        private readonly IGroup<ClientEntity> _followers;

        public ObjectFollowingSystem(Contexts contexts)
        {
            _followers = contexts.client.GetGroup(
                ClientMatcher.AllOf(
                    ClientMatcher.Following, 
                    ClientMatcher.Position));
        }
        
        public void Execute()
        {
            foreach (var entity in _followers)
            {
                var followingObject = entity.following.followingObject;
                if (followingObject == null)
                {
                    continue;
                }

                var followTransform = followingObject.transform;
                entity.ReplacePosition(followTransform.position);
                if (entity.hasDirection)
                {
                    entity.ReplaceDirection(followTransform.forward);
                }
            }
        }
    }
}
