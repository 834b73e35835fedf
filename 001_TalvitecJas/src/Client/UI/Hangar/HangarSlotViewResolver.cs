/*
 * A requirement visitor that builds the component container for a locked hangar slot, with each
 * requirement type getting its own layout. Initialize loads the currency icon settings from the
 * lobby resource context, and Dispose releases them. Callers must call SyncBeforeVisit with the
 * slot's view entity and the player wallet before dispatching a requirement here. Each Visit
 * overload then sets ComponentContainer for the caller to read. Level requirements produce a
 * translated text condition. A price requirement produces an amount, a currency icon and a color
 * that shows whether the wallet can afford it. Every container also stores its prefab path, a
 * highlight flag and a viewport mover that tracks the entity's "titlePivot" with the meta camera.
 * CreateAvailableSlot builds the unlocked-slot container directly and does not touch
 * ComponentContainer.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.Features.Camera;
using Services.ResourcesStorageService;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.Utils;
using Talvitec.Jas.Client.View.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class HangarSlotViewResolver : IRequirementVisitor, IInitializable, IDisposable
    {
        [Inject]
        private readonly ILocalizationManager _localizationManager;

        [Inject]
        private readonly IMetaCameraManager _metaCameraManager;

        [Inject]
        private readonly IResourceContextManager _resourceContextManager;

        /// <summary>
        /// This is set in Initialize and read by Visit(PriceRequirement), so a price cannot be
        /// visited before Initialize.
        /// </summary>
        private IResourceRequestHandle<CurrencyIconsSettings> _currencyIconsSettingsHolder;
        private JasWallet _playerWallet;
        private MetaViewEntity _viewEntity;

        /// <summary>
        /// Holds the result of the most recent Visit and is replaced on each visit.
        /// </summary>
        public ModelsComponentContainer ComponentContainer { get; private set; }

        public void Dispose()
        {
            _resourceContextManager.ReleaseAssetHolder(_currencyIconsSettingsHolder);
        }

        public void Initialize()
        {
            _currencyIconsSettingsHolder =
                _resourceContextManager.GetAsset<CurrencyIconsSettings>("Settings/CurrencyIconsSettings", "lobbyResourcesContext");
        }

        public void Visit(AccountLevelRequirement requirement)
        {
            // The required level is passed as the argument to the translation.
            ComponentContainer =
                CreateByTextCondition(_localizationManager.GetTranslate("hangar_gain_account_level_to_unlock_slot_text",
                    requirement.LevelView()));
        }

        public void Visit(FactionLevelRequirement requirement)
        {
            ComponentContainer = CreateByTextCondition(
                _localizationManager.GetTranslate("hangar_gain_faction_level_to_unlock_slot_text", requirement.LevelView()));
        }

        public void Visit(PriceRequirement requirement)
        {
            var componentContainer = new ModelsComponentContainer();
            // The amount is formatted with TextUtils.ToSpaceStep using a step of 3 and a space.
            componentContainer.RegistryComponent<ModelComponentText>("currencyCount", new ModelComponentText()).Text.Value =
                TextUtils.ToSpaceStep(requirement.Value.Amount.ToString(), 3, " ");

            componentContainer.RegistryComponent<ModelComponentImage>("currencyIcon", new ModelComponentImage()).Img.Value =
                _currencyIconsSettingsHolder.Value.GetDescription(requirement.Value.Currency).icon;

            ModelComponentColor modelColor = componentContainer.RegistryComponent<ModelComponentColor>("color", new ModelComponentColor());
            // If the wallet can withdraw the price, the currency's own color is used; otherwise
            // the shared not-enough color is used.
            bool canSell = _playerWallet.CanWithdraw(requirement.Value);
            modelColor.Value.Value = canSell
                ? _currencyIconsSettingsHolder.Value.GetColor(requirement.Value.Currency)
                : _currencyIconsSettingsHolder.Value.NotEnoughColor;

            CreateViewDescription(GuiMap.Widgets.Hangar.LockWithCurrencyConditionSlot.PathToPrefab, componentContainer);
            // Uses the entity stored by SyncBeforeVisit, not one passed in.
            SetupCommon(_viewEntity, componentContainer);
            ComponentContainer = componentContainer;
        }

        /// <summary>
        /// This must run before every Visit, because the Visit methods read these two fields.
        /// </summary>
        public void SyncBeforeVisit(MetaViewEntity metaViewEntity, JasWallet playerWallet)
        {
            _viewEntity = metaViewEntity;
            _playerWallet = playerWallet;
        }

        private void SetupCommon(MetaViewEntity metaViewEntity, ModelsComponentContainer componentContainer)
        {
            // The pivot of the entity's "titlePivot" component is what the viewport mover follows.
            metaViewEntity.TryGetIdentifierComponent("titlePivot", out MetaViewPivotContainer viewObjectComponent);
            componentContainer.Registry<ModelComponentBool>("isHighlighted");
            ModelComponentViewportMover viewPortMover = componentContainer.RegistryComponent<ModelComponentViewportMover>(
                "viewPortMover", new ModelComponentViewportMover());

            // The mover is given the meta camera and the pivot as its target.
            viewPortMover.camera = _metaCameraManager.Camera.Camera;
            viewPortMover.Target.Value = viewObjectComponent.Pivot;
        }

        /// <summary>
        /// Takes the entity as an argument, so it does not depend on SyncBeforeVisit.
        /// </summary>
        public ModelsComponentContainer CreateAvailableSlot(MetaViewEntity metaViewEntity)
        {
            var componentContainer = new ModelsComponentContainer();
            CreateViewDescription(GuiMap.Widgets.Hangar.AvailableEmptySlot.PathToPrefab, componentContainer);
            SetupCommon(metaViewEntity, componentContainer);

            return componentContainer;
        }

        private void CreateViewDescription(string assetName, ModelsComponentContainer componentContainer)
        {
            // The prefab path to show is stored as text under "viewDescription".
            componentContainer.Registry<ModelComponentText>("viewDescription").Text.Value = assetName;
        }

        /// <summary>
        /// Shared by both level requirements. It differs from the price path only in using the
        /// text-condition prefab and a single text field.
        /// </summary>
        private ModelsComponentContainer CreateByTextCondition(string text)
        {
            var componentContainer = new ModelsComponentContainer();
            componentContainer.RegistryComponent<ModelComponentText>("textCondition", new ModelComponentText()).Text.Value = text;

            CreateViewDescription(GuiMap.Widgets.Hangar.LockWithTextConditionSlot.PathToPrefab, componentContainer);
            SetupCommon(_viewEntity, componentContainer);

            return componentContainer;
        }
    }
}
