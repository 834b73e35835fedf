/*
 * Each frame, sets the velocity of every projectile that has a dynamic-speed component, based on
 * its lifetime. Progress is lifetime divided by speedChangeTime, shaped by speedFunc and blended
 * between start and end speed. Once progress reaches 1, the final speed is applied and the
 * component is removed, so later frames leave the velocity alone. Removal waits until the group
 * loop has finished.
 */
using System.Collections.Generic;
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle;
using Talvitec.Jas.Shared.Logging;
using JetBrains.Annotations;
using UnityEngine;
using ILog = Talvitec.Jas.Shared.Logging.ILog;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles {
    [PublicAPI]
    public class ProjectileDynamicSpeedSystem : IExecuteSystem {
        private readonly Contexts _contexts;
        private readonly IGroup<ClientEntity> _projectiles;
        /// <summary>
        /// Collects finished projectiles during the loop. Removing the component inside the loop
        /// would remove the entity from the group while the group is being enumerated.
        /// </summary>
        private readonly List<ClientEntity> _obsoleteProjectiles;

        public ProjectileDynamicSpeedSystem(Contexts contexts) {
            _contexts = contexts;
            _projectiles = contexts.client.GetGroup(ClientMatcher.ProjectileDynamicSpeed);
            _obsoleteProjectiles = new List<ClientEntity>();
        }

        public void Execute() {
            foreach (var projectile in _projectiles) {
                var speed = projectile.projectileDynamicSpeed;
                var lifetime = GetLifeTime(projectile);
                // Example: a lifetime of 0.5 s with speedChangeTime 2 gives tick 0.25; at 2 s or
                // later, tick is clamped to 1.
                var tick = lifetime / speed.speedChangeTime;

                if (tick >= 1f) {
                    tick = 1f;
                    // The projectile still gets its final-speed update below in this frame before
                    // the component is removed.
                    _obsoleteProjectiles.Add(projectile);
                }

                // Keeps the current heading and changes only the magnitude. Before a velocity
                // exists, it uses the direction instead.
                var direction = projectile.hasVelocity ? projectile.velocity.value.normalized : projectile.direction.value.normalized;
                // Mathf.Lerp clamps its factor to 0–1, so a speedFunc that overshoots still yields
                // a speed between startSpeed and endSpeed. For example, start 10, end 30 and
                // factor 0.25 give 15.
                var speedValue = Mathf.Lerp(speed.startSpeed, speed.endSpeed, speed.speedFunc.Invoke(tick));
                var nextFrameSpeed = direction * speedValue;
                var model = new ProjectileModel(projectile);
                // The velocity is written through ProjectileModel, not by replacing the component
                // directly.
                model.Velocity = nextFrameSpeed;
            }

            foreach (var entity in _obsoleteProjectiles) {
                entity.RemoveProjectileDynamicSpeed();
            }

            // Cleared after each frame because the list is reused to avoid a new allocation every
            // frame.
            _obsoleteProjectiles.Clear();
        }

        /// <summary>
        /// Returns the tracked lifetime. If there is none, it logs a warning with the parent
        /// weapon's id and adds a zero lifetime, so the warning is not repeated next frame. A zero
        /// lifetime gives tick 0, which means the start speed.
        /// </summary>
        private float GetLifeTime(ClientEntity projectile) {
            if (projectile.hasLifeTime) {
                return projectile.lifeTime.value;
            }

            var weaponEntity = _contexts.client.GetEntityWithEntityIdentity(projectile.parent.Value);
            Log.Warn($"Projectile lifetime not found (weapon_meta_id={weaponEntity.weapon.id.Value})");
            projectile.AddLifeTime(0);
            return 0;
        }

        private static readonly ILog Log = LogManager.CreateLog<ProjectileDynamicSpeedSystem>();
    }
}
