/*
 * Drives the item upgrade screen. CustomInit builds its child widgets, which are navigation,
 * character and weapon detail, perks, the level ribbon and the upgrade widget, and registers them
 * under fixed keys in the view model. Perk-button clicks become a branch choice of 1 or 2. Level
 * selection and upgrade clicks are passed on unchanged through this screen's own events. SyncItem
 * takes the branch from the caller, refreshes the perks and the ribbon, and then picks one
 * upgrade-widget state from the selected level, the item's level, the branch and the wallet.
 */
using Talvitec.Jas.Client.Applications.Managers.ViewAssetDatabase;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Jas.Meta.Model.Wallets;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Jas.Client.Core.Components;

namespace Talvitec.Jas.Client.UI.Upgrade
{
    public class GuiControllerUpgradeItemScreen : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private ModelComponentBool _isCharacterUpgrade;
        private ModelComponentBool _upgradeButtonHighlight;

        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }
        public GuiControllerHangarCharacter DetailCharacterController { get; private set; }
        public GuiControllerDetailWeaponDescriptionComponent DetailWeaponController { get; private set; }
        public GuiControllerItemPerks PerksController { get; private set; }
        public GuiControllerItemRibbonLevels RibbonLevelsController { get; private set; }
        public GuiControllerUpgradeItemWidget UpgradeItemWidget { get; private set; }

        public GameEvent<GameEventSimpleArg<int>> OnLevelSelected { get; } = new GameEvent<GameEventSimpleArg<int>>();
        public GameEvent<GameEventSimpleArg<int>> OnPerkSelected { get; } = new GameEvent<GameEventSimpleArg<int>>();
        public GameEvent<GameEventArgs> OnUpgradeClicked { get; } = new GameEvent<GameEventArgs>();
        
        /// <summary>
        /// Set by perk clicks and overwritten by every SyncItem call.
        /// </summary>
        public Maybe<int> SelectedBranch { get; private set; }

        protected override void CustomInit()
        {
            base.CustomInit();

            // The child controllers are registered on this inner container, which works on
            // ViewModel, so their keys sit beside "isCharacterUpgrade".
            var subController = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _isCharacterUpgrade = ViewModel.RegistryComponent("isCharacterUpgrade", new ModelComponentBool());
            
            NavigationWidget = subController.RegistryComponent("navigation", new GuiControllerHangarNavigationWidget());
            DetailCharacterController = subController.RegistryComponent("characterDetailWidget", new GuiControllerHangarCharacter(ItemId.ValueOf(0)));
            DetailWeaponController = subController.RegistryComponent("detailWeaponDescription", new GuiControllerDetailWeaponDescriptionComponent());
            PerksController = subController.RegistryComponent("perks", new GuiControllerItemPerks());
            RibbonLevelsController = subController.RegistryComponent("levels", new GuiControllerItemRibbonLevels());
            UpgradeItemWidget = subController.RegistryComponent("upgradeItemWidget", new GuiControllerUpgradeItemWidget());
            _upgradeButtonHighlight = ViewModel.Registry<ModelComponentBool>("upgradeButtonHighlight");
            
            // The first and second perk buttons map to branch numbers 1 and 2.
            SubscribeAggregator.ListenEvent(UpgradeItemWidget.OnFirstPerkClicked, HandleFirstPerkClicked);
            SubscribeAggregator.ListenEvent(UpgradeItemWidget.OnSecondPerkClicked, HandleSecondPerkClicked);

            // Only passed on; the ribbon cell is not selected here, so that is left to whoever
            // handles OnLevelSelected.
            SubscribeAggregator.Redispatch(RibbonLevelsController.OnLevelSelected, OnLevelSelected);
            SubscribeAggregator.Redispatch(UpgradeItemWidget.OnUpgradeClicked, OnUpgradeClicked);
        }

        private void HandleFirstPerkClicked(object sender, GameEventArgs args)
        {
            SelectedBranch = Maybe<int>.Some(1);
            OnPerkSelected.Dispatch(this, new GameEventSimpleArg<int>(1));
        }

        private void HandleSecondPerkClicked(object sender, GameEventArgs args)
        {
            SelectedBranch = Maybe<int>.Some(2);
            OnPerkSelected.Dispatch(this, new GameEventSimpleArg<int>(2));
        }

        public void SetIsCharacterUpgrade(bool isCharacterUpgrade)
        {
            _isCharacterUpgrade.Value.Value = isCharacterUpgrade;
        }

        public void NoticeUpgradeTaken(IUpgradableItem item, Maybe<int> selectedBranch)
        {
            // With no branch, the perks controller is not told.
            if (!selectedBranch.HasValue)
            {
                return;
            }

            PerksController.NoticeUpgradeTaken(item, selectedBranch);
        }

        public void SyncItem(IUpgradableItem item, UpgradableItemDescriptionTrait trait, 
            ParameterViewDescription paramViewDescription, JasWallet wallet, Maybe<int> selectedBranch, 
            IPerkDescriptions perkDescriptions, ISpecializationDescriptions specializationDescription)
        {
            // This replaces any branch chosen by a perk click with the caller's value.
            SelectedBranch = selectedBranch;
            PerksController.Sync(item);
            RibbonLevelsController.Sync(item);
            // This reads the ribbon's current selection, which Sync does not change.
            UpdateSelectedLevel(item, trait, paramViewDescription, RibbonLevelsController.SelectedLevel, wallet, perkDescriptions, specializationDescription);
        }

        /// <summary>
        /// The states are checked in a fixed order and the first match wins: max level, no
        /// selection, level already reached, level not next, perk without branch, then
        /// affordability.
        /// </summary>
        private void UpdateSelectedLevel(IUpgradableItem item, UpgradableItemDescriptionTrait trait,
            ParameterViewDescription paramViewDescription,
            Maybe<int> selectedLevel, JasWallet wallet, IPerkDescriptions perkDescriptions, ISpecializationDescriptions specializationDescription)
        {
            if (UpgradableTraitCompanion.IsMaxLevelReached(item))
            {
                UpgradeItemWidget.SetUpgradeState(GuiControllerUpgradeItemWidget.UpgradeState.None);
                return;
            }
            
            if (!selectedLevel.TryGet(out var level))
            {
                UpgradeItemWidget.SetUpgradeState(GuiControllerUpgradeItemWidget.UpgradeState.NotSelected);
                return;
            }
            
            UpgradeItemWidget.SyncItem(item, trait, paramViewDescription, level, SelectedBranch, perkDescriptions,
                specializationDescription);

            // The selected level is an index into Entries, while entry.Level is the item level
            // that entry grants.
            var entry = item.UpgradableTrait.Description.Entries[level];
            
            // For example, with the item at level 3, an entry of level 2 or 3 is AlreadyUpgraded.
            if (UpgradableTraitCompanion.Level(item) >= entry.Level)
            {
                UpgradeItemWidget.SetUpgradeState(GuiControllerUpgradeItemWidget.UpgradeState.AlreadyUpgraded);
                return;
            }
            
            // Only the next level can be bought, so with the item at level 3 an entry of level 5
            // is NotSelected and an entry of level 4 goes on.
            if (UpgradableTraitCompanion.Level(item) + 1 < entry.Level)
            {
                UpgradeItemWidget.SetUpgradeState(GuiControllerUpgradeItemWidget.UpgradeState.NotSelected);
                return;
            }

            // A perk entry needs a branch only when the item has more than one perk progression;
            // with one, no choice is required.
            if (entry.Kind == UpgradeKind.Perk && !SelectedBranch.HasValue && item.UpgradableTrait.Description.PerksProgressions.Count > 1)
            {
                UpgradeItemWidget.SetUpgradeState(GuiControllerUpgradeItemWidget.UpgradeState.NotSelected);
                return;
            }
            
            // Prices are set before the affordability check, so they are still shown when the
            // wallet falls short.
            UpgradeItemWidget.SetPrices(entry.Price, wallet);
            
            if (!wallet.CanWithdraw(entry.Price, out var needs))
            {
                UpgradeItemWidget.SetUpgradeState(GuiControllerUpgradeItemWidget.UpgradeState.NotEnoughResources);
                return;
            }
            
            UpgradeItemWidget.SetUpgradeState(GuiControllerUpgradeItemWidget.UpgradeState.Available);
        }

        public void SetUpgradeButtonHighlight(bool isHighlighted)
        {
            _upgradeButtonHighlight.Value.Value = isHighlighted;
        }
    }
}
