/*
 * Each frame, spins every client entity that has a ProjectileRotation around its local Z axis at
 * its speed times the frame time. It returns early when there are no such entities.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class ProjectileClientUpdateRotationSystem : IExecuteSystem
    {
        private readonly ITimeService _timeService;
        private readonly IGroup<ClientEntity> _rotatingProjectiles;

        public ProjectileClientUpdateRotationSystem(Contexts contexts, ITimeService timeService)
        {
            _timeService = timeService;
            _rotatingProjectiles = contexts.client.GetGroup(ClientMatcher.ProjectileRotation);
        }

        public void Execute()
        {
            if (_rotatingProjectiles.count == 0)
            {
                return;
            }
            
            var dt = _timeService.TimeSinceLastFrameSeconds;
            foreach (var rotating in _rotatingProjectiles)
            {
                var rotation = rotating.projectileRotation;
                var localRotation = rotation.transform.localEulerAngles;
                // Local X and Y are reset to zero on every update. For example, z = 10, speed = 90
                // and dt = 0.1 give a new z of 19.
                rotation.transform.localRotation = Quaternion.Euler(0, 0, localRotation.z + rotation.speed * dt);
            }
        }
    }
}
