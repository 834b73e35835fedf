/*
 * Turns each hit entity in the client context into sound events every frame. Execute first
 * advances the timers of HitSoundVolumeProcessor, so its pooled volume units expire even on frames
 * with no hits, and then walks the Hit group. For each hit, a trigger entity becomes a
 * projectile-hit sound through the processor. A target id that resolves to a client entity gets a
 * TakeHit event carrying the trigger's view GameObject.
 */
using Entitas;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Hits;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound {
    public class HitSoundSystem : IExecuteSystem {
        private readonly IGroup<ClientEntity> _hits;
        private readonly Contexts _contexts;
        private readonly ITimeService _timeService;
        private readonly HitSoundVolumeProcessor _hitSoundVolumeProcessor;

        public HitSoundSystem(Contexts contexts, ITimeService timeService) {
            _contexts = contexts;
            _timeService = timeService;
            _hits = contexts.client.GetGroup(ClientMatcher.Hit);
            _hitSoundVolumeProcessor = new HitSoundVolumeProcessor(contexts);
        }

        public void Execute() {
            float deltaTime = _timeService.TimeSinceLastFrameSeconds;
            // Runs before the empty-group check so volume-unit timers count down on every frame,
            // not only on frames with hits.
            _hitSoundVolumeProcessor.Execute(deltaTime);

            if (_hits.count == 0) {
                return;
            }

            foreach (ClientEntity hitEntity in _hits) {
                HitComponent hit = hitEntity.hit;
                UpdateProjectileHit(hit);
                // One hit can yield both sounds: a projectile hit from its trigger and a TakeHit
                // on its target.
                UpdateTakeHit(hit);
            }
        }

        private void UpdateProjectileHit(HitComponent hit) {
            if (!hit.trigger.TryGet(out ClientEntity projectile)) {
                return;
            }

            _hitSoundVolumeProcessor.AddProjectileHit(projectile);
        }

        private void UpdateTakeHit(HitComponent hit) {
            if (!hit.targetId.TryGet(out CcgEntityId targetId)) {
                return;
            }

            ClientEntity target = _contexts.client.GetEntityWithEntityIdentity(targetId);
            if (target == null) {
                return;
            }

            GameObject projectile = null;
            if (hit.trigger.TryGet(out ClientEntity triggerEntity)) {
                // The trigger's view controller is cast to MonoBehaviour to reach its GameObject;
                // a trigger without a view sends the event with null.
                projectile = triggerEntity.hasView ? ((MonoBehaviour)triggerEntity.view.Controller).gameObject : null;
            }
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, target, SoundEvents.TakeHit, projectile, false);
        }
    }
}
