/*
 * Drives ultra shield sounds from the server entity's isInvulnerable flag. Becoming active sends
 * the start event at once. Becoming inactive starts a countdown of delay seconds, and the finish
 * event is sent only if the flag stays off until it runs out. The server entity is resolved once
 * in OnInit from the client entity's identity.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
    using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
    using UnityEngine;

    public class SoundTrackerUltraShieldAbilitySubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute
    {
        [SerializeField]
        private float delay = 1f;

        private ClientEntity _clientEntity;
        private ServerEntity _serverEntity;
        private Contexts _contexts;
        private float _delay;
        private bool _isLastActive;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _clientEntity = entity;
            // Resolved once; later executes reuse this reference.
            _serverEntity = contexts.server.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            _delay = 0f;
        }

        public void OnExecute(float deltaTime)
        {
            var isActive = IsUltraShieldActive();
            if (!isActive)
            {
                UpdateFinishEvent(deltaTime);
            }

            if (isActive == _isLastActive)
            {
                return;
            }

            _isLastActive = isActive;
            // The countdown is reloaded on every flip. It only runs while inactive, so a
            // reactivation before it ends sends a new start without any finish in between.
            _delay = delay;
            if (isActive)
            {
                SoundMapComponentHelper.TrySendSoundEvent(
                    _contexts.client,
                    _clientEntity,
                    SoundEvents.StartUltraShieldAbility
                );
            }
        }

        /// <summary>
        /// Example: with delay 1 and deltaTime 0.25, the values after the flip go 0.75, 0.5, 0.25,
        /// 0. The finish event goes out on the fourth inactive frame, and the countdown then stays
        /// at 0.
        /// </summary>
        private void UpdateFinishEvent(float deltaTime)
        {
            // A countdown at or below zero means none is running (not started yet, or the finish
            // event was already sent); wait for the next state change.
            if (_delay <= 0)
            {
                return;
            }

            _delay -= deltaTime;
            if (_delay > 0)
            {
                return;
            }

            SoundMapComponentHelper.TrySendSoundEvent(
                _contexts.client,
                _clientEntity,
                SoundEvents.FinishUltraShieldAbility
            );
        }

        private bool IsUltraShieldActive()
        {
            return _serverEntity.isInvulnerable;
        }
    }
}
