/*
 * Top-level currency-shop controller that builds its children in CustomInit and exposes them and
 * three click events to callers. A nested controllers container holds the soft/hard selection
 * flag, the navigation widget and both pack lists under named keys. The two tab-click components
 * sit directly on this ViewModel. SetSoftCurrencySelected only sets the registered flag, so it
 * must be called after CustomInit has run.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.Components.Models;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Meta.Model.Shops.CurrencyShopImpl;

namespace Talvitec.Jas.Client.UI.CurrencyShop
{
    public class GuiControllerCurrencyShop : GuiControllerShooterBase<ModelsComponentContainer>
    {
        ModelComponentBool _isSoftCurrencySelected;

        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }
        public GuiControllerSoftPack SoftPackController { get; private set; }
        public GuiControllerHardPack HardPackController { get; private set; }

        public GameEvent<GameEventArgs> OnSoftPackClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnHardPackClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventSimpleArg<CurrencyShopSoftPackEntry>> OnPackClicked { get; } = new GameEvent<GameEventSimpleArg<CurrencyShopSoftPackEntry>>();

        protected override void CustomInit()
        {
            // The inner container is created over this controller's ViewModel. The flag and the
            // three child controllers are registered on it, not on ViewModel itself.
            GuiControllersComponentContainer controllersContainer = this.CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            _isSoftCurrencySelected = controllersContainer.ViewModel.RegistryComponent("isSoftCurrencySelected", new ModelComponentBool());
            NavigationWidget = controllersContainer.RegistryComponent("navigation", new GuiControllerHangarNavigationWidget());
            SoftPackController = controllersContainer.RegistryComponent("softPacks", new GuiControllerSoftPack());
            HardPackController = controllersContainer.RegistryComponent("hardPacks", new GuiControllerHardPack());

            var softPackClicked = ViewModel.RegistryComponent("softPackClicked", new ModelComponentClicked());
            var hardPackClicked = ViewModel.RegistryComponent("hardPackClicked", new ModelComponentClicked());
            
            // Only the soft pack list's click is forwarded, re-raised as OnPackClicked with the
            // soft pack entry; HardPackController is reached through its public property.
            SubscribeAggregator.Redispatch(SoftPackController.OnClickEvent, OnPackClicked);
            // Each tab-click component is re-raised through its matching public event.
            SubscribeAggregator.Redispatch(softPackClicked, OnSoftPackClicked);
            SubscribeAggregator.Redispatch(hardPackClicked, OnHardPackClicked);
        }

        public void SetSoftCurrencySelected(bool isSoftCurrencySelected)
        {
            _isSoftCurrencySelected.Value.Value = isSoftCurrencySelected;
        }
    }
}
