/*
 * Sends StartInvisible or FinishInvisible when the matching server entity's invisible flag
 * changes. OnInit finds the server entity through the client entity's identity and records its
 * current flag, so the initial state fires no event. OnExecute compares the flag each frame and
 * sends an event only on a change.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers {
    public class SoundTrackerInvisibleAbilitySubViewController : SubViewBehaviour, ISubViewOnInit, ISubViewOnExecute {
        private Contexts _contexts;
        private ClientEntity _entity;
        private ServerEntity _serverEntity;
        
        private bool _isLastInvisible;

        public void OnInit(Contexts contexts, ClientEntity entity) {
            _contexts = contexts;
            _entity = entity;
            // Requires the client entity to have an identity, and a server entity with the same
            // identity to exist at init.
            _serverEntity = contexts.server.GetEntityWithEntityIdentity(_entity.entityIdentity.value);
            _isLastInvisible = _serverEntity.isInvisible;
        }

        public void OnExecute(float deltaTime) {
            bool isInvisible = _serverEntity.isInvisible;
            if (isInvisible == _isLastInvisible) {
                return;
            }
            
            _isLastInvisible = isInvisible;
            SoundMapComponentHelper.TrySendSoundEvent(_contexts.client, _entity, isInvisible ? SoundEvents.StartInvisible : SoundEvents.FinishInvisible, null, false);
        }
    }
}
