/*
 * Builds and refreshes the model container behind one player's on-screen marker: nickname, screen
 * position, team flags, distance text, range and focus flags, character and ability icons, status
 * effects and the hp and shield bars. The constructor registers all components, fixes the team and
 * loads the icons once, and Sync is called afterwards to refresh the rest from the local character
 * and the tracked server entity. Sync projects the entity's visibility marker pivot through the
 * client camera, writes the rounded distance, and for markers not on the Union side also updates
 * weapon range, aim focus and visibility flags.
 */
using System;
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Services.ResourcesStorageService;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerComponentPlayerInfo : IGuiHpBarsWidget
    {
        private const string NickName = "nickName";
        private const string ScreenPosition = "screenPosition";
        private const string UnionState = "unionState";
        private const string EnemyState = "enemyState";
        private const string InRange = "inRange";
        private const string Focused = "focused";
        private const string FocusedAndVisible = "focusedAndVisible";
        private const string Distance = "distance";
        private const string CharacterIcon = "characterIcon";
        private const string AbilityIcon = "abilityIcon";
        private const string IconAndFocused = "iconAndFocused";
        private const string StatusEffects = "statusEffects";
        private const string BattleResourcesContext = "battleResourcesContext";

        /// <summary>
        /// Screen position used for markers behind the camera, placing them far outside the visible
        /// screen.
        /// </summary>
        private readonly Vector3 _hidePosition = 10000 * Vector3.up;
        
        private readonly ModelComponentText _distanceComponent;
        private readonly ModelComponentBool _enemyActiveComponent;
        private readonly ModelComponentBool _enemyActiveInRangeComponent;
        private readonly ModelComponentBool _enemyActiveFocusedComponent;
        private readonly ModelComponentBool _enemyActiveFocusedAndVisibleComponent;
        private readonly ModelComponentVector3 _screenPositionComponent;
        private readonly ModelComponentBool _unionActiveComponent;
        private readonly ModelComponentImage _characterIconComponent;
        private readonly ModelComponentImage _abilityIconComponent;
        private readonly ModelComponentBool _enemyIconAndFocusedComponent;
        private readonly GuiControllerStatusEffect _controllerStatusEffect;

        private readonly IResourceContextManager _resourceContextManager;

        public ModelsComponentContainer ComponentContainer { get; }

        public ControllerCommonHpBar CommonHpBar { get; }
        public ControllerCommonHpBar EnergyShieldHpBar { get; }
        public ControllerHpBarWithShield EnergyShieldAndHpBar { get; }

        /// <summary>
        /// SetUnion and InitIcon run last because they write components registered above.
        /// </summary>
        public GuiControllerComponentPlayerInfo(ClientContext clientContext, ServerEntity entity, IResourceContextManager resourceContextManager, string name, Union union)
        {
            _resourceContextManager = resourceContextManager;
            
            ComponentContainer = new ModelsComponentContainer();
            var nameComponent = ComponentContainer.RegistryComponent<ModelComponentText>(NickName, new ModelComponentText());
            nameComponent.Text.Value = name;
            _screenPositionComponent = ComponentContainer.RegistryComponent<ModelComponentVector3>(ScreenPosition, new ModelComponentVector3());
            _unionActiveComponent = ComponentContainer.RegistryComponent<ModelComponentBool>(UnionState, new ModelComponentBool());
            _enemyActiveComponent = ComponentContainer.RegistryComponent<ModelComponentBool>(EnemyState, new ModelComponentBool());
            _enemyActiveInRangeComponent = ComponentContainer.RegistryComponent<ModelComponentBool>(InRange, new ModelComponentBool());
            _enemyActiveFocusedComponent = ComponentContainer.RegistryComponent<ModelComponentBool>(Focused, new ModelComponentBool());
            _enemyActiveFocusedAndVisibleComponent = ComponentContainer.RegistryComponent<ModelComponentBool>(FocusedAndVisible, new ModelComponentBool());
            _distanceComponent = ComponentContainer.RegistryComponent<ModelComponentText>(Distance, new ModelComponentText());
            
            _characterIconComponent = ComponentContainer.RegistryComponent<ModelComponentImage>(CharacterIcon, new ModelComponentImage());
            _abilityIconComponent = ComponentContainer.RegistryComponent<ModelComponentImage>(AbilityIcon, new ModelComponentImage());
            _enemyIconAndFocusedComponent = ComponentContainer.RegistryComponent<ModelComponentBool>(IconAndFocused, new ModelComponentBool());

            var statusEffectsContainerModel = ComponentContainer.RegistryComponent<ModelComponentDictionaryComponentsContainer>(StatusEffects, new ModelComponentDictionaryComponentsContainer());
            // The status effect controller fills a sub-dictionary of this same container, and Sync
            // refreshes it each call.
            _controllerStatusEffect = new GuiControllerStatusEffect(statusEffectsContainerModel, clientContext, _resourceContextManager);

            // The two plain bars receive their component names as arguments so they can share one
            // container without clashing; the combined bar receives only the container.
            CommonHpBar = new ControllerCommonHpBar(
                "hpBar",
                "hpBarSubView",
                "hpBarIsActive",
                ComponentContainer);
            EnergyShieldHpBar = new ControllerCommonHpBar(
                "activeShieldHpBar",
                "activeShieldBarSubView",
                "activeShieldBarIsActive",
                ComponentContainer);
            EnergyShieldAndHpBar = new ControllerHpBarWithShield(ComponentContainer);

            SetUnion(union);
            InitIcon(clientContext, entity);
        }

        public GuiControllerStatusEffect StatusEffect => _controllerStatusEffect;

        private void Move(Vector3 screenPosition)
        {
            // WorldToScreenPoint returns a negative z for points behind the camera, so those
            // points are replaced by _hidePosition instead of being drawn.
            _screenPositionComponent.Value.Value = screenPosition.z < 0 ? _hidePosition : screenPosition;
        }

        private Union _union;
        /// <summary>
        /// Set only once InitIcon reaches the asset request; Sync uses it so the icon-and-focused
        /// flag cannot turn on for a marker without icons.
        /// </summary>
        private bool _hasIcon;

        /// <summary>
        /// Returns early for entities without a character or without a matching client entity,
        /// which leaves both icons unset and _hasIcon false.
        /// </summary>
        private void InitIcon(ClientContext context, ServerEntity entity)
        {
            if (!entity.hasCharacter)
            {
                return;
            }

            ClientEntity clientEntity = context.GetEntityWithEntityIdentity(entity.entityIdentity.value);
            if (clientEntity == default)
            {
                return;
            }

            // The description asset is looked up by a path built from the client entity, its icons
            // are copied into the image components, and the handle is released once the copy is
            // done.
            IResourceRequestHandle<GameObject> description = _resourceContextManager.GetAsset<GameObject>(ResourcesPathUtils.MakeCharacterViewDescriptionPath(clientEntity), BattleResourcesContext);
            _hasIcon = true;

            IViewCharacterDescription characterDescription = description.Value.GetComponent<IViewCharacterDescription>();
            _characterIconComponent.Img.Value = characterDescription.CharacterIcon;
            IViewAbilityDescription abilityDescription = description.Value.GetComponent<IViewAbilityDescription>();
            _abilityIconComponent.Img.Value = abilityDescription.Icon;

            _resourceContextManager.ReleaseAssetHolder(description);
        }

        private void SetUnion(Union union)
        {
            // _union is set only here, from the constructor, so the Union check in Sync never
            // changes for this marker.
            _union = union;
            _unionActiveComponent.Value.Value = union == Union.Union;
            _enemyActiveComponent.Value.Value = union == Union.Enemy;
        }

        private void SetDistance(int distance)
        {
            _distanceComponent.Text.Value = distance.ToString();
        }

        private void SetEnemyInRange(bool value)
        {
            _enemyActiveInRangeComponent.Value.Value = value;
        }

        private void SetFocused(bool value)
        {
            _enemyActiveFocusedComponent.Value.Value = value;
        }

        private void SetFocusedAndVisible(bool value)
        {
            _enemyActiveFocusedAndVisibleComponent.Value.Value = value;
        }

        private void SetIconAndFocused(bool value)
        {
            _enemyIconAndFocusedComponent.Value.Value = value;
        }

        /// <summary>
        /// Exits without changes when there is no local character. The status effect sync runs
        /// before the client entity and marker checks, so effects stay current even when position
        /// and distance are left at their last values.
        /// </summary>
        public void Sync(Contexts contexts, ClientEntity myCharacter, ServerEntity entity)
        {
            if (myCharacter == default)
            {
                return;
            }

            var identity = entity.entityIdentity;
            _controllerStatusEffect.Sync(contexts, identity.value);

            var clientEntity = contexts.client.GetEntityWithEntityIdentity(identity.value);

            if (clientEntity == default)
            {
                return;
            }

            if (!clientEntity.hasVisibilityMarker)
            {
                return;
            }

            IVisibilityMarkerPositionProvider markerProvider = clientEntity.visibilityMarker.positionProvider;

            // Projects the marker pivot's world position rather than the entity position, so the
            // marker follows whatever point the position provider exposes.
            Vector3 screenPosition = contexts.client.camera.Camera.Camera.WorldToScreenPoint(markerProvider.Pivot.position);
            this.Move(screenPosition);

            var distance = GetDistanceToTarget(myCharacter, clientEntity);
            // The text shows the distance rounded to a whole number, for example 12.4 displays
            // "12".
            this.SetDistance(Mathf.RoundToInt(distance));
            
            // Allied markers skip the range and focus logic, so those flags keep the false they
            // started with.
            if (_union == Union.Union)
            {
                return;
            }

            var maxWeaponRange = WeaponUtils.GetMaxWeaponRange(contexts.client, myCharacter.entityIdentity.value);
            // The comparison uses the unrounded distance. For example, 25.3 against a range of 25
            // is out of range even though the text shows "25".
            SetEnemyInRange(distance <= maxWeaponRange);

            // Focus requires both that the aim point is focused and that this entity is the aim
            // target.
            var isMyTarget = myCharacter.isAimPointFocused && IsMyTarget(myCharacter, identity.value);
            SetFocused(isMyTarget);
            // Focused-and-visible also needs the local character's visibility tracker to report
            // the target as visible.
            SetFocusedAndVisible(isMyTarget && IsTargetVisible(myCharacter, identity.value));
            // The non-short-circuit & gives the same result as && here, because both operands are
            // plain bools.
            SetIconAndFocused(_hasIcon & isMyTarget);
        }

        private static float GetDistanceToTarget(ClientEntity myCharacter, ClientEntity entity)
        {
            return Vector3.Distance(myCharacter.position.value, entity.position.value);
        }

        private static bool IsTargetVisible(ClientEntity myCharacter, CcgEntityId targetId)
        {
            // False when the local character has no visibility tracker, which hides the
            // focused-and-visible state.
            return myCharacter.hasVisibilityTracker && myCharacter.visibilityTracker.IsVisible(targetId);
        }

        private static bool IsMyTarget(ClientEntity myCharacter, CcgEntityId targetId)
        {
            // False when the local character has no aim target component.
            return myCharacter.hasAimTarget && myCharacter.aimTarget.id == targetId;
        }
    }
}
