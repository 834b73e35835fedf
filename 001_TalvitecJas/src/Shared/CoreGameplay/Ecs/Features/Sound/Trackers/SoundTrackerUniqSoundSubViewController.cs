/*
 * Base for weapon sound trackers that may route "uniq" sound checks through the weapon owner's
 * SoundMapControllerPart. OnInit records the weapon id as the source id. It switches to the
 * owner's part only when the weapon's own part has IsUniqWeaponSounds set and the owner has a view
 * carrying a part. Subclasses call the Use methods before playing; these return true whenever no
 * routing is set up. parentGameObject holds either this object or the owner part's object.
 */
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Views.SubViews;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.Trackers
{
    public abstract class SoundTrackerUniqSoundSubViewController : SubViewBehaviour, ISubViewOnInit
    {
        protected Contexts        contexts;
        protected ClientEntity    weapon;
        protected GameObject      parentGameObject;

        private         SoundMapControllerPart _uniqSoundMapControllerPart;
        private         bool                   _isUniqSound;
        private         string                 _sourceId;
        
        public virtual void OnInit(Contexts gameContexts, ClientEntity entity)
        {
            contexts = gameContexts;
            weapon   = entity;
            // The weapon id identifies this source in every call made to the owner's part.
            _sourceId = weapon.weapon.id.Value;

            RegisterUniqWeaponSoundSource();
        }
        
        private void RegisterUniqWeaponSoundSource()
        {
            // Set before any check, so subclasses get this object whenever routing is not
            // established.
            parentGameObject = gameObject;

            // The weapon's view controller is expected to carry a SoundMapControllerPart, because
            // its flag is read without a null check.
            if (!((MonoBehaviour)weapon.view.Controller)
                .GetComponent<SoundMapControllerPart>()
                .IsUniqWeaponSounds)
            {
                return;
            }

            // The owner is found through the weapon's parent identity.
            var ownerEntity = contexts.client.GetEntityWithEntityIdentity(weapon.parent.Value);
            if (!ownerEntity.hasView)
            {
                return;
            }

            _uniqSoundMapControllerPart = ((MonoBehaviour)ownerEntity.view.Controller).GetComponent<SoundMapControllerPart>();
            if (_uniqSoundMapControllerPart == null)
            {
                return;
            }

            _isUniqSound     = true;
            parentGameObject = _uniqSoundMapControllerPart.gameObject;
        }

        protected bool UseAttemptPlayOneShotUniqSoundInThisFrame(SoundGroupIds soundGroupId)
        {
            // When not routed, the short-circuit returns true without touching the part, which is
            // null in that case.
            return !_isUniqSound || _uniqSoundMapControllerPart.UseAttemptPlayOneShotUniqSoundInThisFrame(soundGroupId, _sourceId);
        }
        
        protected bool UseAttemptPlayLongUniqSoundInThisFrame(SoundGroupIds soundGroupId)
        {
            // Also passes this component's gameObject, the same object that ClearBlockingObject
            // later hands to the owner's part.
            return !_isUniqSound || _uniqSoundMapControllerPart.UseAttemptPlayLongUniqSoundInThisFrame(soundGroupId, _sourceId, gameObject);
        }

        protected void ClearBlockingObject(SoundGroupIds soundGroupId)
        {
            // Nothing was registered with an owner part, so there is nothing to clear.
            if (!_isUniqSound)
            {
                return;
            }

            _uniqSoundMapControllerPart.ClearBlockingObject(soundGroupId, _sourceId, gameObject);
        }
    }
}
