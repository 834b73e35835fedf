/*
 * Drives the HUD panel for the local character's current aim target, and acts as its own
 * IGuiHpBarsWidget. The constructor registers the named model components and the three HP bar
 * controllers. The first Sync stores the resource manager and creates the status-effect
 * controller, so StatusEffect is null until then. Each Sync hides the panel when there is no
 * character or no aim target. Otherwise it updates status effects and the in-range flag, and when
 * the target has changed or the panel is inactive it reloads icons, name and processors. It then
 * runs the processors against itself and marks the panel active.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Features.Hud;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    using Services.ResourcesStorageService;

    public class GuiControllerComponentTargetPlayerInfo : IGuiHpBarsWidget
    {
        public ModelsComponentContainer ComponentContainer { get; }
        public ControllerCommonHpBar CommonHpBar { get; }
        public ControllerCommonHpBar EnergyShieldHpBar { get; }
        public ControllerHpBarWithShield EnergyShieldAndHpBar { get; }

        /// <summary>
        /// Null until the first Sync call creates it.
        /// </summary>
        public GuiControllerStatusEffect StatusEffect => _controllerStatusEffect;

        /// <summary>
        /// Rebuilt whenever the panel (re)activates for a target. It then runs on every Sync until
        /// the next rebuild.
        /// </summary>
        private readonly List<IHpBarProcessor> _hpBarProcessors = new List<IHpBarProcessor>();
        private readonly ModelComponentText _nameComponent;
        private readonly ModelComponentBool _inRangeComponent;
        private readonly ModelComponentBool _activeComponent;
        private readonly ModelComponentImage _characterIconComponent;
        private readonly ModelComponentImage _abilityIconComponent;

        private GuiControllerStatusEffect _controllerStatusEffect;
        /// <summary>
        /// Set only on the first Sync. TrySetIcon depends on it and is reached only after that.
        /// </summary>
        private IResourceContextManager _resourceContextManager;

        /// <summary>
        /// While false, the next Sync that finds the target reloads icons, name and processors. It
        /// is cleared when the target id changes.
        /// </summary>
        private bool _isActive;
        private bool _init;
        /// <summary>
        /// Target id of the last Sync that reached the end. A different id on a later Sync forces a
        /// reload.
        /// </summary>
        private CcgEntityId _lastTargetId;
        private readonly ILocalizationManager _localization;

        public GuiControllerComponentTargetPlayerInfo(ModelsComponentContainer container, ILocalizationManager localization)
        {
            _localization = localization;
            ComponentContainer = container;
            _nameComponent = ComponentContainer.RegistryComponent<ModelComponentText>("nickName", new ModelComponentText());
            _inRangeComponent = ComponentContainer.RegistryComponent<ModelComponentBool>("inRange", new ModelComponentBool());
            _activeComponent = ComponentContainer.RegistryComponent<ModelComponentBool>("active", new ModelComponentBool());
            _characterIconComponent = ComponentContainer.RegistryComponent<ModelComponentImage>("characterIcon", new ModelComponentImage());
            _abilityIconComponent = ComponentContainer.RegistryComponent<ModelComponentImage>("abilityIcon", new ModelComponentImage());
            CommonHpBar = new ControllerCommonHpBar("hpBar", "hpBarSubView", "hpBarIsActive", ComponentContainer);
            EnergyShieldHpBar = new ControllerCommonHpBar("activeShieldHpBar", "activeShieldBarSubView", "activeShieldBarIsActive", ComponentContainer);
            EnergyShieldAndHpBar = new ControllerHpBarWithShield(ComponentContainer);
        }

        /// <summary>
        /// Returns false, with both icons cleared, when the entity has no character component; Sync
        /// then hides the panel. Otherwise it loads the character's view description from
        /// "battleResourcesContext", takes the character icon and the ability icon from it, and
        /// releases the handle.
        /// </summary>
        private bool TrySetIcon(ClientEntity entity)
        {
            if (!entity.hasCharacter)
            {
                _characterIconComponent.Img.Value = null;
                _abilityIconComponent.Img.Value = null;
                return false;
            }

            var descriptionHandle = _resourceContextManager.GetAsset<GameObject>(ResourcesPathUtils.MakeCharacterViewDescriptionPath(entity), "battleResourcesContext");
            var characterDescription = descriptionHandle.Value.GetComponent<IViewCharacterDescription>();

            _characterIconComponent.Img.Value = characterDescription.CharacterIcon;

            var abilityDescription = descriptionHandle.Value.GetComponent<IViewAbilityDescription>();
            _abilityIconComponent.Img.Value = abilityDescription.Icon;

            // Each call acquires the description asset and releases it again once the two icons
            // have been read.
            _resourceContextManager.ReleaseAssetHolder(descriptionHandle);
            return true;
        }

        private void SetName(string name)
        {
            _nameComponent.Text.Value = name;
        }

        private void SetInRange(bool value)
        {
            _inRangeComponent.Value.Value = value;
        }

        private void SetActive(bool value)
        {
            // Keeps the private flag and the model's "active" flag equal.
            _isActive = value;
            _activeComponent.Value.Value = value;
        }

        public void Sync(Contexts contexts, ClientEntity myCharacter, IResourceContextManager resourceContextManager)
        {
            // One-time setup. The resource manager passed on later calls is ignored.
            if (!_init)
            {
                _init = true;
                _resourceContextManager = resourceContextManager;
                var statusEffectContainer = ComponentContainer.RegistryComponent<ModelComponentDictionaryComponentsContainer>("statusEffects", new ModelComponentDictionaryComponentsContainer());
                _controllerStatusEffect = new GuiControllerStatusEffect(statusEffectContainer, contexts.client, resourceContextManager);
            }

            // A missing character and a missing aim target both hide the panel and leave
            // _lastTargetId unchanged.
            if (myCharacter == null)
            {
                SetActive(false);
                return;
            }

            if (!myCharacter.hasAimTarget)
            {
                SetActive(false);
                return;
            }

            var targetId = myCharacter.aimTarget.id;

            // Switching targets forces the reload branch below, even if the panel was active for
            // the previous target.
            if (_lastTargetId != targetId)
            {
                _isActive = false;
            }

            // Status effects are synced before the client entity lookup, so they update even when
            // that lookup fails.
            _controllerStatusEffect.Sync(contexts, targetId);

            var targetClientEntity = contexts.client.GetEntityWithEntityIdentity(targetId);
            // Without a client entity the method returns early. Active state, bars and
            // _lastTargetId stay as they were.
            if (targetClientEntity == null)
            {
                return;
            }

            var dist = GetDistanceToTarget(myCharacter, targetClientEntity);
            var maxRange = WeaponUtils.GetMaxWeaponRange(contexts.client, myCharacter.entityIdentity.value);
            // Equality counts as in range: a distance of 15 with a max range of 15 sets true, and
            // 15.1 sets false.
            SetInRange(dist <= maxRange);
            if (!_isActive)
            {
                var targetServerEntity = contexts.server.GetEntityWithEntityIdentity(targetId);
                // A missing server entity also returns early, before any icon or name is changed.
                if (targetServerEntity == null)
                {
                    return;
                }

                // A target without a character component hides the panel. Processors are not
                // rebuilt, and _lastTargetId is not updated.
                if (!TrySetIcon(targetClientEntity))
                {
                    SetActive(false);
                    return;
                }

                SetName(GuiNameUtils.GetLocalizedName(contexts, targetServerEntity, _localization));

                // The old target's processors are replaced by three new ones bound to the new
                // client and server entities.
                _hpBarProcessors.Clear();
                _hpBarProcessors.Add(new SegmentedHpBarProcessor(contexts, targetClientEntity, targetServerEntity, myCharacter));
                _hpBarProcessors.Add(new SegmentedPassiveShieldWithHpBarProcessor(contexts, targetClientEntity, targetServerEntity, myCharacter));
                _hpBarProcessors.Add(new SegmentedActiveShieldBarProcessor(contexts, targetClientEntity, targetServerEntity, myCharacter));
            }

            foreach (var hpBarProcessor in _hpBarProcessors)
            {
                // Runs on every Sync that gets this far, with this object as the widget, so the
                // bars refresh each frame and not only on reload.
                hpBarProcessor.Execute(this);
            }

            SetActive(true);
            // Set last, so any early return above keeps the previous id and triggers a reload
            // again next time.
            _lastTargetId = targetId;
        }

        private static float GetDistanceToTarget(ClientEntity myCharacter, ClientEntity entity)
        {
            // Straight-line world distance between the two entities' position components.
            return Vector3.Distance(myCharacter.position.value, entity.position.value);
        }
    }
}
