/*
 * Sets up the weapon group HUD model. It holds an inner container with the weapons and abilities
 * controllers, plus bool components for the fire, reload, target lock and ability cancel buttons
 * and their visibility. The Input properties read those button flags directly. Callers push state
 * in through SyncAbilities, the visibility setters and SetTargetLockMode. They can also start the
 * weapon group animation: on mobile this dispatches one event, and elsewhere a coroutine animates
 * each weapon in turn and then fires the reload animation. Manual target lock controls are shown
 * only once LockableContent.MetaTutorialFinished is unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.LockedContentService;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Abilities.Guidelines;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.HudWeaponGroup
{
    public class GuiControllerHudWeaponGroup : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentBool _fireButton;
        private ModelComponentBool _fireButtonNormal;
        private ModelComponentBool _fireButtonPressed;
        private ModelComponentBool _reloadButton;
        private ModelComponentBool _targetLockButton;
        private ModelComponentBool _targetUnlockButton;
        private ModelComponentBool _nextTargetButton;
        private ModelComponentBool _targetLockButtonVisible;
        private ModelComponentBool _targetUnlockButtonVisible;
        private ModelComponentBool _nextTargetButtonVisible;
        private ModelComponentBool _abilityCancelButton;
        private ModelComponentBool _abilityGuidelineEnabled;
        private ModelComponentBool _weaponGroupVisible;
        private ModelComponentBool _abilityGroupVisible;
        private ModelComponentEvent<GameEventArgs> _mobileWeaponAnimation;
        private ModelComponentEvent<GameEventArgs> _reloadAnimation;
        /// <summary>
        /// Handle of the non-mobile weapon animation coroutine. The coroutine clears it when it
        /// ends, and CustomUninit stops it.
        /// </summary>
        private ICoroutineProcessor _animationProcess;
        private ModelComponentFloat _weaponAnimationPause;
        [Inject]
        private readonly ILockedContentManager _lockedContentManager;

        /// <summary>
        /// Re-queried on every read, so an unlock during the session affects later
        /// SetTargetLockMode calls. The initial lock button visibility is set from it only once, in
        /// CustomInit.
        /// </summary>
        private bool IsManualTargetLockEnabled =>
            _lockedContentManager.IsUnlocked(LockableContent.MetaTutorialFinished);

        public bool InputFire => _fireButton.Value.Value;

        public bool InputReload => _reloadButton.Value.Value;

        public bool InputLockTarget => _targetLockButton.Value.Value;

        public bool InputUnlockTarget => _targetUnlockButton.Value.Value;

        public bool InputNextTarget => _nextTargetButton.Value.Value;

        public bool InputCancelAbility => _abilityCancelButton.Value.Value;

        public GuiControllerComponentWeaponsContainer WeaponsContainer { get; private set; }

        public GuiControllerComponentAbilitiesComponent AbilitiesController { get; private set; }

        protected override void CustomInit()
        {
            base.CustomInit();

            // The inner controller container is created over ViewModel. The weapons and abilities
            // controllers are registered in it under "weaponGroup" and "abilities".
            var weaponGroupContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            WeaponsContainer = weaponGroupContainer.RegistryComponent("weaponGroup", new GuiControllerComponentWeaponsContainer());

            // The guideline flag must be registered before the abilities controller is built,
            // because its constructor takes this same component and passes it on to the ability
            // joysticks.
            _abilityGuidelineEnabled = ViewModel.RegistryComponent("abilityGuidelineEnabled", new ModelComponentBool());
            AbilitiesController =
                weaponGroupContainer.RegistryComponent("abilities",
                    new GuiControllerComponentAbilitiesComponent(_abilityGuidelineEnabled));

            _fireButton = ViewModel.RegistryComponent("fireButton", new ModelComponentBool());
            _fireButtonNormal = ViewModel.RegistryComponent("fireNormal", new ModelComponentBool());
            _fireButtonPressed = ViewModel.RegistryComponent("firePressed", new ModelComponentBool());
            // HandleChangeFireButton keeps fireNormal and firePressed as opposites that follow the
            // fire button flag.
            SubscribeAggregator.ListenEvent(_fireButton.Value, HandleChangeFireButton, true);
            _reloadButton = ViewModel.RegistryComponent("reloadButton", new ModelComponentBool());
            _abilityCancelButton = ViewModel.RegistryComponent("abilityCancelButton", new ModelComponentBool());
            _weaponGroupVisible = ViewModel.RegistryComponent("weaponGroupVisible", new ModelComponentBool());
            // Both groups start visible; only SetWeaponGroupVisible and SetAbilityGroupVisible
            // change that.
            _weaponGroupVisible.Value.Value = true;
            _abilityGroupVisible = ViewModel.RegistryComponent("abilityGroupVisible", new ModelComponentBool());
            _abilityGroupVisible.Value.Value = true;
            _targetLockButton = ViewModel.RegistryComponent("targetLockButton", new ModelComponentBool());
            _targetUnlockButton = ViewModel.RegistryComponent("targetUnlockButton", new ModelComponentBool());
            _nextTargetButton = ViewModel.RegistryComponent("nextTargetButton", new ModelComponentBool());
            _targetLockButtonVisible = ViewModel.RegistryComponent("targetLockButtonVisible", new ModelComponentBool());
            _targetUnlockButtonVisible =
                ViewModel.RegistryComponent("targetUnlockButtonVisible", new ModelComponentBool());
            _nextTargetButtonVisible = ViewModel.RegistryComponent("nextTargetVisible", new ModelComponentBool());
            // The lock button starts visible only if manual target lock is already unlocked. The
            // unlock and next-target buttons start hidden until SetTargetLockMode switches to
            // manual.
            _targetLockButtonVisible.Value.Value = IsManualTargetLockEnabled;
            _targetUnlockButtonVisible.Value.Value = false;
            _nextTargetButtonVisible.Value.Value = false;
            // These components are fetched with Registry rather than created with
            // RegistryComponent. The pause float sets the delay between weapon animations in
            // AnimateWeaponProcess.
            _mobileWeaponAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("mobileWeaponAnimation");
            _reloadAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("reloadAnimation");
            _weaponAnimationPause = ViewModel.Registry<ModelComponentFloat>("weaponAnimationPause");
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Stops a weapon animation coroutine that is still running when the controller is torn
            // down.
            _animationProcess?.Stop();
        }

        private void HandleChangeFireButton(object sender, GenericEventArg<bool> args)
        {
            _fireButtonNormal.Value.Value = !args.Value;
            _fireButtonPressed.Value.Value = args.Value;
        }

        private void SetAbilityGuidelineState(bool isEnabled)
        {
            _abilityGuidelineEnabled.Value.Value = isEnabled;
            // Turning the guideline off also clears the cancel button flag, so InputCancelAbility
            // cannot stay true once no guideline is active.
            if(!isEnabled)
                _abilityCancelButton.Value.Value = false;
        }

        public void SyncAbilities(List<ClientEntity> clientAbilities, List<ServerEntity> serverAbilities,
            ClientEntity character)
        {
            // Abilities are synced first, then the guideline state is set from the character.
            AbilitiesController.SyncAbilities(clientAbilities, serverAbilities);
            SetAbilityGuidelineState(IsAbilityGuidelineEnabled(character));
        }

        public void SetWeaponGroupVisible(bool isVisible)
        {
            _weaponGroupVisible.Value.Value = isVisible;
        }

        public void SetAbilityGroupVisible(bool isVisible)
        {
            _abilityGroupVisible.Value.Value = isVisible;
        }

        public void TriggerWeaponGroupAnimation()
        {
            // On mobile a single event plays the whole animation. Elsewhere AnimateWeaponProcess
            // animates each weapon in turn.
            if(PlatformHelper.IsMobilePlatform)
                _mobileWeaponAnimation.OnEvent.Dispatch(this, null);
            else
                _animationProcess = aib.RegisterIEnumerateProcessor(AnimateWeaponProcess());
        }

        public void SetTargetLockMode(bool isManual)
        {
            // Does nothing while manual target lock is still locked.
            if (!IsManualTargetLockEnabled) return;
            
            // Manual mode shows unlock and next-target and hides lock; automatic mode is the
            // reverse. All three press flags are cleared so no press carries over across the
            // switch.
            _targetLockButtonVisible.Value.Value = !isManual;
            _targetUnlockButtonVisible.Value.Value = isManual;
            _nextTargetButtonVisible.Value.Value = isManual;
            _targetLockButton.Value.Value = false;
            _targetUnlockButton.Value.Value = false;
            _nextTargetButton.Value.Value = false;
        }

        private IEnumerator AnimateWeaponProcess()
        {
            // Weapons animate from highest id to lowest, e.g. ids 0, 1, 2 animate as 2, 1, 0. Each
            // is followed by a wait of weaponAnimationPause seconds, using the value read at that
            // iteration.
            var ordered = WeaponsContainer.Ids.OrderByDescending(x => x);
            foreach (var item in ordered)
            {
                WeaponsContainer.TriggerAnimation(item);
                yield return new CoroutineSystemWaitForSeconds(_weaponAnimationPause.Value.Value);
            }
            // After the last weapon the reload animation fires once. The coroutine then stops and
            // clears its own handle, so CustomUninit has nothing left to stop.
            _reloadAnimation.OnEvent.Dispatch(this, null);
            _animationProcess?.Stop();
            _animationProcess = null;
        }

        private static bool IsAbilityGuidelineEnabled(ClientEntity character)
        {
            if (!character.hasAbilityGuideline) return false;
            // A character without the guideline component, or with a null or inactive guideline
            // view, counts as disabled.
            IAbilityGuideline guideline = character.abilityGuideline.view;
            return guideline is { IsActive: true };
        }
    }
}
