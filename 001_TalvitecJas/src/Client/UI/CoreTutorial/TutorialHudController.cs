/*
 * Turns HudElement show and hide requests into input-block components on one client entity and
 * visibility calls on the weapon group, mobile input and beacons info screens. Show and Hide
 * switch to private Enable and Disable pairs; guide calls pass straight to TutorialHudGuides.
 * CameraControls needs no screen, Movement tolerates a missing screen, while showing Weapons,
 * Ability or BeaconsInfo dereferences the screen, so it has to be assigned first.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.UI.Hud;
using Talvitec.Jas.Client.UI.HudWeaponGroup;
using Talvitec.Jas.Client.UI.MobileInputScreen;
using Talvitec.Jas.Shared.CoreGameplay.Ecs;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Input;
using Talvitec.Jas.Shared.CoreGameplay.UI;

namespace Talvitec.Jas.Client.UI.CoreTutorial
{
    /// <summary>
    /// Shows or hides HUD parts for the tutorial. Hiding adds a block component for the matching
    /// input to one client entity, and showing removes it. A hide requested before its screen is
    /// assigned is queued and runs when that screen is set; showing movement drops a queued
    /// movement hide.
    /// </summary>
    public sealed class TutorialHudController : IHudElementController
    {
        private readonly Contexts _contexts;
        /// <summary>
        /// Every block component this class adds or removes lives on this single entity, so it is
        /// the shared state between all show and hide calls.
        /// </summary>
        private readonly ClientEntity _inputBlockEntity;
        /// <summary>
        /// Each list holds Hide actions waiting for one screen; the matching setter runs them in
        /// the order they were added.
        /// </summary>
        private readonly List<Action> _onMobileInputSet = new();
        private readonly List<Action> _onWeaponsScreenSet = new();
        private readonly List<Action> _onBeaconsInfoSet = new();
        private GuiControllerHudWeaponGroup _weaponGroup;
        private GuiControllerMobileInputScreen _mobileInputScreen;
        private GuiControllerBeaconsMatchInfo _beaconsInfoScreen;

        public TutorialHudController(Contexts contexts)
        {
            _contexts = contexts;
            // The entity is created once per controller and carries no components until something
            // is hidden.
            _inputBlockEntity = _contexts.client.CreateEntity();
        }

        /// <summary>
        /// ShowGuide and HideGuide dereference this, so it must be set before either is called.
        /// </summary>
        public GuiControllerTutorialHudGuides TutorialHudGuides { get; set; }

        public GuiControllerHudWeaponGroup WeaponGroup
        {
            get => _weaponGroup;
            set
            {
                _weaponGroup = value;

                // Every assignment runs the queued actions and then clears the list, so each
                // queued hide runs once, against the value just assigned.
                foreach (Action action in _onWeaponsScreenSet) action.Invoke();
                _onWeaponsScreenSet.Clear();
            }
        }

        public GuiControllerMobileInputScreen MobileInputScreen
        {
            get => _mobileInputScreen;
            set
            {
                _mobileInputScreen = value;

                foreach (Action action in _onMobileInputSet) action.Invoke();
                _onMobileInputSet.Clear();
            }
        }

        public GuiControllerBeaconsMatchInfo BeaconsInfoScreen
        {
            get => _beaconsInfoScreen;
            set
            {
                _beaconsInfoScreen = value;

                foreach (Action action in _onBeaconsInfoSet) action.Invoke();
                _onBeaconsInfoSet.Clear();
            }
        }

        /// <summary>
        /// withAnimation only matters for Movement, Weapons and Ability; the other cases ignore it.
        /// </summary>
        public void Show(HudElement element, bool withAnimation)
        {
            switch (element)
            {
                case HudElement.CameraControls:
                    EnableLook();
                    break;
                case HudElement.Movement:
                    EnableMove(withAnimation);
                    break;
                case HudElement.Weapons:
                    EnableWeapons(withAnimation);
                    break;
                case HudElement.Ability:
                    EnableAbility(withAnimation);
                    break;
                case HudElement.BeaconsInfo:
                    EnableBeaconsInfo();
                    break;
                default:
                    // Any value not listed here, including a HudElement added later, throws
                    // instead of being silently ignored.
                    throw new ArgumentOutOfRangeException(nameof(element), element, null);
            }
        }
        
        public void Hide(HudElement element)
        {
            switch (element)
            {
                case HudElement.CameraControls:
                    DisableLook();
                    break;
                case HudElement.Movement:
                    // While the screen is missing the hide is both queued and run now: the run
                    // adds the movement block at once, since the screen calls in DisableMove are
                    // null-conditional, and the queued copy hides the screen once it is assigned.
                    if (MobileInputScreen == null)
                        _onMobileInputSet.Add(DisableMove);
                    DisableMove();
                    break;
                case HudElement.Weapons:
                    // Unlike Movement, a missing weapon group defers the whole hide, so the weapon
                    // input block is only added when WeaponGroup is set.
                    if (WeaponGroup == null)
                    {
                        _onWeaponsScreenSet.Add(DisableWeapons);
                        break;
                    }

                    DisableWeapons();
                    break;
                case HudElement.Ability:
                    // Ability shares the weapon group screen and its queue, so both deferred hides
                    // run in request order on the same assignment.
                    if (WeaponGroup == null)
                    {
                        _onWeaponsScreenSet.Add(DisableAbility);
                        break;
                    }

                    DisableAbility();
                    break;
                case HudElement.BeaconsInfo:
                    if (BeaconsInfoScreen == null)
                    {
                        _onBeaconsInfoSet.Add(DisableBeaconsInfo);
                        break;
                    }

                    DisableBeaconsInfo();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(element), element, null);
            }
        }

        /// <summary>
        /// Example: HideGuide(Movement) sets the Movement guide flag in TutorialHudGuides to false.
        /// </summary>
        public void ShowGuide(HudElement element)
        {
            TutorialHudGuides.ShowGuides(element);
        }

        public void HideGuide(HudElement element)
        {
            TutorialHudGuides.HideGuides(element);
        }

        private void EnableLook()
        {
            _inputBlockEntity.SafeRemoveComponent<BlockLookInputOfComponent>();
        }

        private void DisableLook()
        {
            // The has-check keeps a repeated hide from adding the component twice; the block
            // stores the local player character identity looked up when the hide runs.
            if (!_inputBlockEntity.hasBlockLookInputOf) _inputBlockEntity.AddBlockLookInputOf(CharacterUtils.GetLocalPlayerCharacterEntityIdentity(_contexts));
        }

        private void EnableMove(bool withAnimation)
        {
            _inputBlockEntity.SafeRemoveComponent<BlockMovementInputOfComponent>();
            // Clearing here drops any movement hide still waiting for the screen, so assigning it
            // later does not undo this show.
            _onMobileInputSet.Clear();
            MobileInputScreen?.SetVisible(true);
            if (withAnimation)
                MobileInputScreen?.ShowJoystickPreviewAnimation(true);
        }

        private void DisableMove()
        {
            if (!_inputBlockEntity.hasBlockMovementInputOf) _inputBlockEntity.AddBlockMovementInputOf(CharacterUtils.GetLocalPlayerCharacterEntityIdentity(_contexts));

            // The preview is stopped before the screen is hidden; both calls do nothing while
            // MobileInputScreen is null.
            MobileInputScreen?.ShowJoystickPreviewAnimation(false);
            MobileInputScreen?.SetVisible(false);
        }
        
        private void EnableWeapons(bool withAnimation)
        {
            _inputBlockEntity.SafeRemoveComponent<BlockWeaponInputOfComponent>();
            // Showing removes the input block first, then makes the group visible, so the controls
            // accept input as soon as they appear.
            WeaponGroup.SetWeaponGroupVisible(true);
            if (withAnimation)
                WeaponGroup.TriggerWeaponGroupAnimation();
        }

        private void DisableWeapons()
        {
            if(!_inputBlockEntity.hasBlockWeaponInputOf) _inputBlockEntity.AddBlockWeaponInputOf(CharacterUtils.GetLocalPlayerCharacterEntityIdentity(_contexts));

            WeaponGroup.SetWeaponGroupVisible(false);
        }

        private void EnableAbility(bool withAnimation)
        {
            _inputBlockEntity.SafeRemoveComponent<BlockAbilityInputOfComponent>();
            WeaponGroup.SetAbilityGroupVisible(true);
            // The ability animations run on the weapon group's AbilitiesController, so the group
            // must already be assigned.
            if (withAnimation) WeaponGroup.AbilitiesController.TriggerAnimationsForAllAbilities();
        }

        private void DisableAbility()
        {
            if (!_inputBlockEntity.hasBlockAbilityInputOf) _inputBlockEntity.AddBlockAbilityInputOf(CharacterUtils.GetLocalPlayerCharacterEntityIdentity(_contexts));
            WeaponGroup.SetAbilityGroupVisible(false);
        }
        
        private void EnableBeaconsInfo()
        {
            // The timer is turned off before the panel is shown, so the beacons info appears
            // without its timer.
            BeaconsInfoScreen.SetTimerVisible(false);
            BeaconsInfoScreen.SetVisible(true);
        }

        private void DisableBeaconsInfo()
        {
            // Hiding leaves the timer setting as EnableBeaconsInfo left it.
            BeaconsInfoScreen.SetVisible(false);
        }
    }
}
