/*
 * Controls the upgrade-token shop screen's view model. CustomInit creates an inner container that
 * holds the navigation widget and two token-list controllers, one for today and one for the next
 * day. It also registers the next-day unlock time text and two flags, and wires three click
 * components to public events. The flags change only through SetNextDayUnlocked and
 * SetCharacterTokens, which write straight into the registered model values, so both must be
 * called after CustomInit has run.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;

namespace Talvitec.Jas.Client.UI.UpgradeTokensShop
{
    public class GuiControllerUpgradeTokensShop : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnUnlockNextDayClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnCharacterTokensClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnWeaponTokensClicked { get; } = new GameEvent<GameEventArgs>();

        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }

        public GuiControllerUpgradeTokens TodayUpgradeTokensControllerUpgrade { get; private set; }
        public GuiControllerUpgradeTokens NextDayUpgradeTokensControllerUpgrade { get; private set; }

        public ModelComponentText NextDayUnlockTime { get; private set; }

        private ModelComponentBool _isNextDayUnlocked;
        private ModelComponentBool _isCharacterTokens;

        protected override void CustomInit()
        {
            // The inner controllers live in a separate container built over the same ViewModel,
            // keyed by "navigation", "todayTokens" and "nextDayTokens".
            var guiControllersContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            NavigationWidget = guiControllersContainer.RegistryComponent("navigation", new GuiControllerHangarNavigationWidget());
            TodayUpgradeTokensControllerUpgrade = guiControllersContainer.RegistryComponent("todayTokens", new GuiControllerUpgradeTokens());
            NextDayUpgradeTokensControllerUpgrade = guiControllersContainer.RegistryComponent("nextDayTokens", new GuiControllerUpgradeTokens());

            // Exposed publicly so the unlock time text can be set from outside this class.
            NextDayUnlockTime = ViewModel.RegistryComponent("nextDayUnlockTime", new ModelComponentText());
            
            _isNextDayUnlocked = ViewModel.RegistryComponent("nextDayUnlocked", new ModelComponentBool());
            _isCharacterTokens = ViewModel.RegistryComponent("characterTokensSelected", new ModelComponentBool());
            
            var nextDayUnlockBtn = ViewModel.RegistryComponent("nextDayUnlockClicked", new ModelComponentClicked());
            var characterTokensBtn = ViewModel.RegistryComponent("characterTokensClicked", new ModelComponentClicked());
            var weaponryTokensBtn = ViewModel.RegistryComponent("weaponTokensClicked", new ModelComponentClicked());
            
            // Each click component is re-dispatched as the matching public event, so subscribers
            // never touch the model components.
            SubscribeAggregator.Redispatch(nextDayUnlockBtn, OnUnlockNextDayClicked);
            SubscribeAggregator.Redispatch(characterTokensBtn, OnCharacterTokensClicked);
            SubscribeAggregator.Redispatch(weaponryTokensBtn, OnWeaponTokensClicked);
        }

        public void SetNextDayUnlocked(bool value)
        {
            _isNextDayUnlocked.Value.Value = value;
        }

        public void SetCharacterTokens(bool value)
        {
            _isCharacterTokens.Value.Value = value;
        }
    }
}
