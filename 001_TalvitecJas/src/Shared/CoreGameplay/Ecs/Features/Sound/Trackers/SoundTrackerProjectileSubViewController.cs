/*
 * Sends StartProjectileFly once for a projectile's view and FinishProjectileFly when the view is
 * deactivated.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public class SoundTrackerProjectileSubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute, ISubViewOnDeactivate
    {
        private Contexts _contexts;

        private ClientEntity _entity;

        /// <summary>
        /// Set from TrySendSoundEvent's result, so a failed send is retried every frame until one
        /// succeeds.
        /// </summary>
        private bool _isStartEventSend;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _entity = entity;
        }

        public void OnExecute(float deltaTime)
        {
            UpdateStartEvent();
        }

        private void UpdateStartEvent()
        {
            if (!_isStartEventSend)
            {
                _isStartEventSend = SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.StartProjectileFly);
            }
        }

        public void OnDeactivate(ClientEntity entity)
        {
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.FinishProjectileFly);
        }
    }
}
