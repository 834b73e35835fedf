/*
 * Sends a start or finish sound event when the client entity's physics move behaviour enters or
 * leaves TransportMode. The check runs on every execute, and an event goes out only when the
 * result flips. _isLastActive starts false, so an entity that is already in transport mode gets a
 * start event on its first execute.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
    using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
    using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics;

    public class SoundTrackerTransportModeAbilitySubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute
    {
        private Contexts _contexts;
        private ClientEntity _clientEntity;
        private bool _isLastActive;

        public void OnInit(Contexts contexts, ClientEntity entity)
        {
            _contexts = contexts;
            _clientEntity = entity;
        }

        public void OnExecute(float deltaTime)
        {
            var isActive = IsTransportModeActive();
            if (isActive == _isLastActive)
            {
                return;
            }

            _isLastActive = isActive;

            SoundMapComponentHelper.TrySendSoundEvent(
                _contexts.client,
                _clientEntity,
                isActive ? SoundEvents.StartTransportModeAbility : SoundEvents.FinishTransportModeAbility
            );
        }

        private bool IsTransportModeActive()
        {
            // A missing component counts as inactive, so removing it while transport mode is on
            // sends the finish event.
            if (!_clientEntity.hasPhysicsMoveBehaviour)
            {
                return false;
            }

            var physicsMoveBehaviourKind = _clientEntity.physicsMoveBehaviour.behaviourKind;
            return physicsMoveBehaviourKind == PhysicsMoveBehaviourKind.TransportMode;
        }
    }
}
