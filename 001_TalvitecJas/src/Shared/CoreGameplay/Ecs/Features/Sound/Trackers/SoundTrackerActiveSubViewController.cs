/*
 * Follows a view's active state and turns its transitions into sound events. OnInit and OnActivate
 * lead to Activate, which sends ObjectActivated and restarts an optional countdown. OnDeactivate,
 * the countdown running out, or the view controller's IsActive turning false lead to Deactivate.
 * Deactivate stops sounds and sends ObjectDestroyed when the server entity is gone or at zero
 * health, ObjectDeactivated unless the destroyed event replaces it, and then schedules
 * unregistration of this GameObject. OnExecute does nothing until the entity has a SoundMap.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers {
    public class SoundTrackerActiveSubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnActivate, ISubViewOnDeactivate, ISubViewOnExecute {
        [SerializeField] private bool useDeathEvent;
        [SerializeField] private bool isDeathOrDisableEvent;
        [SerializeField] private bool isDisableUnregisterOnDeactivation;
        [SerializeField] private bool isDisableActivationOnInit;
        /// <summary>
        /// Seconds after each activation before Deactivate runs on its own; zero or less disables
        /// it.
        /// </summary>
        [SerializeField] private float deactivationTimer;
        [SerializeField] private bool isUpdatePosition;
        [SerializeField] private bool stopAllSoundOnDeactivate = true;
        
        private Contexts _contexts;
        private ClientEntity _entity;

        private ActiveStates _activeState;
        private bool _isStarted;
        private IViewController _viewController;
        private bool _hasViewController;
        private bool _lastViewControllerActive;
        private bool _isSoundMapReady;

        private GameObject _targetGameObject;
        private float _deactivationTimer;

        public void OnInit(Contexts contexts, ClientEntity entity) {
            _contexts = contexts;
            _entity = entity;

            if (!entity.hasView) {
                return;
            }

            _hasViewController = true;
            _viewController = entity.view.Controller;
            // Remembered so UpdateViewController only reacts to later changes of IsActive.
            _lastViewControllerActive = _viewController.IsActive;
            _targetGameObject = ((MonoBehaviour)_viewController).gameObject;
            // Starts deactivated so the following Activate is not skipped by its guard.
            _activeState = ActiveStates.Deactivated;
            if (isDisableActivationOnInit) {
                return;
            }
            Activate();
        }

        private void Activate() {
            // Only Activated is skipped, so a Destroyed tracker can be activated again.
            if (_activeState == ActiveStates.Activated) {
                return;
            }

            _activeState = ActiveStates.Activated;
            // Forced to true, so a view reported as inactive on the next poll still triggers
            // Deactivate.
            _lastViewControllerActive = true;
            _deactivationTimer = deactivationTimer;
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, SoundEvents.ObjectActivated, null, isUpdatePosition);
        }

        private void Deactivate() {
            // Runs once per activation and needs OnInit to have supplied contexts and entity.
            if (_activeState != ActiveStates.Activated || _contexts == null || _entity == null) {
                return;
            }
            
            SendDeactivationEvent();
            if (isDisableUnregisterOnDeactivation) {
                return;
            }

            UnregisterObject();
        }

        private void UnregisterObject() {
            if (!_contexts.client.hasSoundService) {
                return;
            }

            if (!_contexts.client.soundService.value.IsObjectRegistered(gameObject)) {
                return;
            }
            
            // Deferred by one second through UnregisterSoundTimerSystem rather than unregistered
            // at once.
            _contexts.client.CreateEntity().AddUnregisterSoundTimer(1, gameObject);
        }

        private void SendDeactivationEvent() {
            _activeState = ActiveStates.Deactivated;
            if (stopAllSoundOnDeactivate) {
                SoundMapComponentHelper.StopAllSounds(_contexts.client, _entity, null);
            }
            
            if (useDeathEvent && _entity.hasEntityIdentity) {
                CcgEntityId entityId = _entity.entityIdentity.value;
                ServerEntity serverEntity = _contexts.server.GetEntityWithEntityIdentity(entityId);
                // A missing server entity, one without health, or one at zero health counts as
                // destroyed.
                if (serverEntity == null || !serverEntity.hasHealth || serverEntity.health.value == 0) {
                    _activeState = ActiveStates.Destroyed;
                    SoundMapComponentHelper.TrySendSafeSoundEvent(_contexts.client, _entity, SoundEvents.ObjectDestroyed, _targetGameObject);
                    // With this flag the destroyed event replaces the deactivated event; without
                    // it both are sent.
                    if (isDeathOrDisableEvent) {
                        return;
                    }
                }
            }
            
            SoundMapComponentHelper.TrySendSafeSoundEvent(_contexts.client, _entity, SoundEvents.ObjectDeactivated, _targetGameObject);
        }
        
        public void OnActivate(ClientEntity entity) {
            // A reused view bound to a new entity is re-initialised, which also activates it
            // unless activation on init is disabled.
            if (_entity != entity) {
                OnInit(_contexts, entity);
                return;
            }
            
            Activate();
        }

        public void OnDeactivate(ClientEntity entity) {
            Deactivate();
        }

        public void OnExecute(float deltaTime) {
            if (!_isSoundMapReady) {
                // Checked until the SoundMap first appears, and never again after that.
                _isSoundMapReady = _entity.hasSoundMap;
                if (!_isSoundMapReady) {
                    return;
                }
            }
            
            UpdateDeactivationTimer(deltaTime);
            UpdateViewController();
        }

        private void UpdateDeactivationTimer(float deltaTime) {
            // Example: deactivationTimer 2 with 0.5 s frames calls Deactivate on the fourth frame
            // after activation. The countdown keeps falling afterwards, but Deactivate returns at
            // its guard.
            if (deactivationTimer <= 0) {
                return;
            }

            _deactivationTimer -= deltaTime;
            if (_deactivationTimer > 0) {
                return;
            }
            
            Deactivate();
        }

        private void UpdateViewController() {
            if (!_hasViewController || _lastViewControllerActive == _viewController.IsActive) {
                return;
            }

            _lastViewControllerActive = _viewController.IsActive;
            if (_lastViewControllerActive) {
                Activate();
            }
            else {
                Deactivate();
            }
        }
        
        private enum ActiveStates {
            Activated,
            Deactivated,
            Destroyed
        }
    }
}
