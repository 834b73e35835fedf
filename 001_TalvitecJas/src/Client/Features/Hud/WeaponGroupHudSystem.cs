/*
 * Runs the weapon group HUD for the local player. While the local player entity holds the
 * controlled character role, it opens the panel and registers PC or mobile input services for
 * weapons and abilities. Each frame it then syncs weapon clips and reload progress, the
 * character's abilities and the manual target lock flag. Losing the role, teardown or match
 * completion closes the panel and removes the input services it registered. Teardown and match
 * completion also close the tutorial guides. In tutorial mode, opening the panel also opens the
 * guides screen and hands both screens to the tutorial HUD controller.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game;
using Entitas;
using System.Collections.Generic;
using Talvitec.Jas.Client.CoreGameplay.Ecs.Services.Input;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.GUI;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.PlayerInput;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.UI.CoreTutorial;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.HudWeaponGroup;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Character;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using Talvitec.Jas.Shared.Interfaces;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Hud
{
    public class WeaponGroupHudSystem : IExecuteSystem, ITearDownSystem, IMatchCompleteSystem
    {
        private readonly Contexts _contexts;
        private readonly IGuiManager _guiManager;
        private readonly IInputManager _inputManager;

        private static readonly ILog Log = LogManager.CreateLog<WeaponGroupHudSystem>();

        /// <summary>
        /// The last role state acted on; a difference from the current role opens or closes the
        /// panel.
        /// </summary>
        private bool _isActive;
        private GuiControllerHudWeaponGroup _weaponGroupController;
        /// <summary>
        /// Created only in tutorial mode and kept across panel reopenings until teardown or match
        /// completion.
        /// </summary>
        private GuiControllerTutorialHudGuides _tutorialGuidesScreen;

        /// <summary>
        /// Scratch lists reused each frame to pass index-aligned ability entities to SyncAbilities.
        /// </summary>
        private readonly List<ClientEntity> _clientEntities = new();
        private readonly List<ServerEntity> _serverEntitiesEntities = new();
        /// <summary>
        /// Ids returned by RegisterInputService for the current panel, removed again when it
        /// closes.
        /// </summary>
        private readonly List<int> _inputServicesIds = new();

        public WeaponGroupHudSystem(Contexts contexts, IGuiManager guiManager, IInputManager inputManager)
        {
            _inputManager = inputManager;
            _contexts = contexts;
            _guiManager = guiManager;
        }

        public void Execute() 
        {
            if (!_contexts.client.hasLocalPlayer)
            {
                return;
            }

            bool isActive = _contexts.client.localPlayerEntity.isControlledCharacterStateRole;
            if (isActive != _isActive)
            {
                if (isActive)
                {
                    // If the client entity is not there yet, returning before _isActive is updated
                    // leaves the change pending, so the panel is created on a later frame.
                    if (CharacterUtils.GetLocalPlayerClientEntity(_contexts) == null)
                    {
                        return;
                    }
                    CreateWeaponGroupPanel();
                }
                else
                {
                    CloseWeaponGroupPanel();
                }

                _isActive = isActive;
            }

            // After MatchComplete closes the panel, _isActive stays true and the controller stays
            // null. This check then stops the per-frame updates until the role turns off and on
            // again.
            if (!_isActive || _weaponGroupController == null)
            {
                return;
            }

            ServerEntity playerActor = _contexts.server.GetEntityWithActor(_contexts.client.localPlayer.Id);

            if (playerActor == null || !playerActor.hasSpawnedCharacter)
            {
                return;
            }

            ClientEntity character =
                _contexts.client.GetEntityWithEntityIdentity(playerActor.spawnedCharacter.CharacterId);
            if (character == null)
            {
                return;
            }

            UpdateWeapons(character);

            AbilityLogic(playerActor);
            UpdateTargetLock(playerActor);
        }

        public void TearDown()
        {
            CloseWeaponGroupPanel();
            CloseTutorialGuides();
        }

        private void AbilityLogic(ServerEntity playerActor)
        {
            // The same character is looked up again, and abilities are skipped if it has no
            // ability index.
            ClientEntity wrapperEntity = _contexts.client.GetEntityWithEntityIdentity(playerActor.spawnedCharacter.CharacterId);
            if (wrapperEntity == null || !wrapperEntity.hasCharacterAbilityIndex)
            {
                return;
            }

            IReadOnlyList<CcgEntityId> characterAbilityEntities =
                wrapperEntity.characterAbilityIndex.Abilities;

            _clientEntities.Clear();
            _serverEntitiesEntities.Clear();
            // Each ability id adds one entry to both lists even when a lookup returns null, which
            // keeps the lists index-aligned with the ability ids.
            foreach (CcgEntityId abilityEntityId in characterAbilityEntities)
            {
                ClientEntity abilityClientEntity =
                    _contexts.client.GetEntityWithEntityIdentity(abilityEntityId);
                ServerEntity abilityServerEntity =
                    _contexts.server.GetEntityWithEntityIdentity(abilityEntityId);
                _clientEntities.Add(abilityClientEntity);
                _serverEntitiesEntities.Add(abilityServerEntity);
            }

            _weaponGroupController.SyncAbilities(_clientEntities, _serverEntitiesEntities, wrapperEntity);
        }

        private void CloseWeaponGroupPanel()
        {
            if (_weaponGroupController != null)
            {
                // The mobile behaviours hold this controller, so every registered service is
                // removed before the controller is closed and dropped.
                _inputServicesIds.ForEach(id =>
                {
                    _inputManager.RemoveInputService(id);
                });
                _inputServicesIds.Clear();
                _weaponGroupController.Close();
                _weaponGroupController = null;
            }
        }

        private void UpdateWeapons(ClientEntity character)
        {
            if (!character.hasWeaponsCollection)
            {
                return;
            }

            // Each weapon is updated inside its own try block, so a failing weapon is logged and
            // the remaining weapons still update.
            foreach (ClientEntity weapon in character.weaponsCollection.weapons)
            {
                try
                {
                    UpdatePlayerWeapon(weapon);
                }
                catch (System.Exception e)
                {
                    Log.Error(e, "Unexpected error on Update player weapon");
                }
            }
        }

        private void UpdatePlayerWeapon(ClientEntity weapon)
        {
            // Weapons activated by an ability, or lacking weapon, visual or balance data, get no
            // HUD item.
            if (!weapon.hasWeapon || 
                !weapon.hasWeaponVisualDefinitions || 
                !weapon.hasWeaponBalance ||
                weapon.hasActivateByAbility)
            {
                return;
            }

            uint weaponIdValue = weapon.entityIdentity.value.Value;
            // The item is created on first sight with the current round count; weaponClip is read
            // without a has-check.
            if (!_weaponGroupController.WeaponsContainer.ContainsWeapon(weaponIdValue))
            {
                _weaponGroupController.WeaponsContainer.CreateItem(weapon.entityIdentity.value.Value,
                    weapon.weaponVisualDefinitions.battleHudIcon, (int)weapon.weaponClip.rounds);
            }

            uint ammoCount = weapon.weaponClip.rounds;

            WeaponBalanceComponent weaponBalance = weapon.weaponBalance;
            // Weapons whose reload allows shooting always take the reload branch, so their fill is
            // the clip plus a partial refill.
            bool isReloadStarted = weapon.isWeaponClipReloading || weaponBalance.reloadAllowsShoot;
            uint clipSize = weaponBalance.clipSize;

            float ownerProgress;
            if (isReloadStarted)
            {
                float remainingReloadTime = weapon.hasWeaponTimeout ? weapon.weaponTimeout.value : 0;

                if (weaponBalance.reloadAllowsShoot)
                {
                    // Example: clip 10, 2 rounds per iteration, 2 s iteration, 0.5 s left and 4
                    // rounds loaded. Here roundsRestored is 0.2 and roundProgress is 0.75, so
                    // ownerProgress is 0.4 + 0.15 = 0.55.
                    float roundsRestored = Mathf.Clamp(weaponBalance.reloadRoundsPerIteration, 0, clipSize) / 
                                           clipSize;
                    float roundProgress = 1f - Mathf.Clamp01(remainingReloadTime / weaponBalance.reloadIterationTime);
                    ownerProgress = Mathf.Clamp01((float)ammoCount / weaponBalance.clipSize +
                                                  roundsRestored * roundProgress);
                }
                else
                {
                    // Plain reloads show the fraction of the iteration that has elapsed; 1.5 s
                    // left of 2 s gives 0.25.
                    ownerProgress = 1f - Mathf.Clamp01(remainingReloadTime / weaponBalance.reloadIterationTime);
                }
            }
            else
            {
                // Outside a reload the fill is the clip fraction, so 6 of 10 rounds gives 0.6.
                ownerProgress = Mathf.Clamp01((float)ammoCount / weaponBalance.clipSize);
            }
            
            // The remaining fill is scaled by one iteration time and later truncated to int. With
            // 0.55 progress and a 2 s iteration this gives 0.9 s, which is sent as 0.
            float time = (1f - ownerProgress) * weaponBalance.reloadIterationTime;

            // Only plain reloads are flagged as reloading; weapons that can shoot while reloading
            // just show progress.
            bool isReloading = !weaponBalance.reloadAllowsShoot && weapon.isWeaponClipReloading;
            bool isEnabled = !weapon.isDisabledWeapon;
            _weaponGroupController.WeaponsContainer.UpdateWeapon(
                weaponIdValue, isReloading, isEnabled, (int)ammoCount, ownerProgress, (int)time);
        }

        private void UpdateTargetLock(ServerEntity playerActor)
        {
            ClientEntity entity = _contexts.client.GetEntityWithEntityIdentity(playerActor.spawnedCharacter.CharacterId);
            if (entity == null) return;
            _weaponGroupController.SetTargetLockMode(entity.isManualTargetLock);
        }


        private void CreateWeaponGroupPanel()
        {
            _weaponGroupController = _guiManager.CreateDialog<GuiControllerHudWeaponGroup,
                GuiComponentedView, ModelsComponentContainer>(GuiMap.WeaponGroupHudPanel, ShowDialogOptions.DefaultScreenOption,
                "commonUiResourceContext");
            // The input services depend on the configured input type, and the mobile behaviours
            // receive the controller. Any other type throws after the dialog has already been
            // created.
            switch (_inputManager.Config.InputType)
            {
                case InputType.Computer:
                    _inputServicesIds.Add(_inputManager.RegisterInputService(new WeaponGroupPCInputBehaviour(_contexts)));
                    _inputServicesIds.Add(_inputManager.RegisterInputService(new AbilityPCInputBehavior(_contexts)));
                    break;
                case InputType.Mobile:
                    _inputServicesIds.Add(_inputManager.RegisterInputService(new WeaponGroupMobileInputBehaviour(_contexts, _weaponGroupController)));
                    _inputServicesIds.Add(_inputManager.RegisterInputService(new AbilityMobileInputBehavior(_contexts, _weaponGroupController)));
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(
                        $"{this}. input type: {_inputManager.Config.InputType} not implemented");
            }
            
            CreateTutorialControllers();
        }

        private void CreateTutorialControllers()
        {
            if (_contexts.server.game.gameMode != GameMode.Tutorial)
            {
                return;
            }

            if (_tutorialGuidesScreen == null)
            {
                _tutorialGuidesScreen = _guiManager.CreateDialog<GuiControllerTutorialHudGuides,
                        GuiComponentedView, ModelsComponentContainer>(GuiMap.TutorialHudGuides,
                        ShowDialogOptions.DefaultScreenOption,
                        "commonUiResourceContext");
            }

            // The hud elements controller is cast to TutorialHudController, so in tutorial mode it
            // must be that type or an InvalidCastException is thrown.
            TutorialHudController controller = (TutorialHudController)_contexts.serviceLocator.hudElementsController.controller;
            controller.WeaponGroup = _weaponGroupController;
            controller.TutorialHudGuides = _tutorialGuidesScreen;
        }

        private void CloseTutorialGuides()
        {
            _tutorialGuidesScreen?.Close();
            _tutorialGuidesScreen = null;
        }

        /// <summary>
        /// Closes the panel without resetting _isActive, so the panel is not reopened until the
        /// role changes again.
        /// </summary>
        public void MatchComplete(EndGameResult result)
        {
            CloseWeaponGroupPanel();
            CloseTutorialGuides();
        }
    }
}
