/*
 * Turns the armory shop screen's view model into typed setters and re-raised events, and leaves
 * the shop logic to whoever listens. CustomInit binds each named model component and button once.
 * Swipes, key presses and on-screen buttons for next and previous all feed one pair of events, and
 * both rent buttons feed OnRentClicked. Faction tabs are built from Faction.All, and their clicks
 * come back as OnChangeFaction. InitItems rebuilds the pager, and its per-page click handlers live
 * in a separate subscription aggregator so they can be dropped on each rebuild and on uninit.
 * SetItemIndex relies on the page count that InitItems created.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Client.UI.Hangar;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Shared.Extensions;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Armory
{
    public sealed class GuiControllerArmoryShop :
        GuiControllerShooterBase<ModelsComponentContainer>,
        ICacheScreen
    {
        private GUIControllerTabsContainer _fractionTabs;
        private ModelComponentDictionaryComponentsContainer _pager;
        /// <summary>
        /// Holds only the pager pages' subscriptions, apart from the base SubscribeAggregator, so
        /// InitItems can release old page handlers without touching the screen-wide ones.
        /// </summary>
        private readonly SubscribeAggregator _pagerSubscribeAggregator = new SubscribeAggregator();

        private ModelComponentText _itemName;
        private ModelComponentText _className;
        private ModelComponentImage _classIcon;
        private GuiComponentButton _nextButton;
        private GuiComponentButton _previousButton;
        private ModelComponentText _price;
        private ModelComponentImage _currencyIcon;
        private ModelComponentColor _currencyColor;
        private ModelComponentText _notEnoughCurrencyText;
        private ModelComponentBool _hasEnoughCurrency;
        private ModelComponentText _unlockInstructions;
        private ModelComponentBool _isLocked;
        private ModelComponentBool _buyButtonHighlight;
        private ModelComponentBool _isCharacter;
        private ModelComponentTexture _renderTexture;
        private ModelComponentBool _isRentAvailable;
        private ModelComponentText _rentedItemsAmount;
        private ModelComponentText _rentLimit;
        private ModelComponentBool _isRentLimitReached;
        private GuiComponentButton _rentButton;
        private ModelComponentBool _isPrimaryPurchaseButton;
        private ModelComponentBool _isActive;

        public GuiControllerHangarNavigationWidget NavigationWidget { get; private set; }
        public GuiControllerHangarCharacter DetailCharacterController { get; private set; }
        public GuiControllerDetailWeaponDescriptionComponent DetailWeaponDescriptionWidget { get; private set; }
        public AbilityDescriptions.GuiControllerAbilityDescriptionsWidget AbilitiesDescription { get; private set; }
        public ModelComponentBool HasFactionTabs { get; private set; }

        public GameEvent<GameEventSimpleArg<Faction>> OnChangeFaction { get; } = new GameEvent<GameEventSimpleArg<Faction>>();
        public GameEvent<GameEventSimpleArg<uint>> OnPageSelected { get; } = new GameEvent<GameEventSimpleArg<uint>>();
        public GameEvent<GameEventArgs> OnNextClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnPreviousClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnPurchaseClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnRentClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GenericEventArg<Vector2>> OnModelRotated { get; } = new GameEvent<GenericEventArg<Vector2>>();

        protected override void CustomInit()
        {
            base.CustomInit();
            // Buttons and nested widgets are registered on this inner controller container, while
            // plain values are read straight from ViewModel.
            var controllersContainer = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);

            // Swipe, key and button input all map onto the same OnNextClicked/OnPreviousClicked
            // events, so listeners handle navigation one way whatever the input source.
            var swipeRightClickEvent = ViewModel.Clicked("swipeNext");
            SubscribeAggregator.Redispatch(swipeRightClickEvent, OnNextClicked);
            
            var swipeLeftClickEvent = ViewModel.Clicked("swipePrevious");
            SubscribeAggregator.Redispatch(swipeLeftClickEvent, OnPreviousClicked);
            
            var keyRightPressEvent = ViewModel.Clicked("keyNext");
            SubscribeAggregator.Redispatch(keyRightPressEvent, OnNextClicked);
            
            var keyLeftPressEvent = ViewModel.Clicked("keyPrevious");
            SubscribeAggregator.Redispatch(keyLeftPressEvent, OnPreviousClicked);
            
            _nextButton = controllersContainer.Registry<GuiComponentButton>("nextButton");
            SubscribeAggregator.Redispatch(_nextButton.OnClick, OnNextClicked);

            _previousButton = controllersContainer.Registry<GuiComponentButton>("previousButton");
            SubscribeAggregator.Redispatch(_previousButton.OnClick, OnPreviousClicked);

            var purchaseButton = controllersContainer.Registry<GuiComponentButton>("purchaseButton");
            SubscribeAggregator.Redispatch(purchaseButton.OnClick, OnPurchaseClicked);
            
            // Both rentNotAvailableButton and rentButton raise OnRentClicked. Only rentButton is
            // kept in a field, because InitRent disables it when the limit is reached.
            var rentButton = controllersContainer.Registry<GuiComponentButton>("rentNotAvailableButton");
            SubscribeAggregator.Redispatch(rentButton.OnClick, OnRentClicked);
            
            _rentButton = controllersContainer.Registry<GuiComponentButton>("rentButton");
            SubscribeAggregator.Redispatch(_rentButton.OnClick, OnRentClicked);

            _itemName = ViewModel.Text("itemName");
            _className = ViewModel.Text("itemClass");
            _classIcon = ViewModel.Image("itemClassIcon");
            _price = ViewModel.Text("itemPrice");
            _currencyIcon = ViewModel.Image("priceCurrencyIcon");
            _currencyColor = ViewModel.Color("priceCurrencyColor");
            _notEnoughCurrencyText = ViewModel.Text("notEnoughCurrencyText");
            _hasEnoughCurrency = ViewModel.Bool("isEnoughCurrency");
            _unlockInstructions = ViewModel.Text("contentUnlockInstructions");
            _isLocked = ViewModel.Bool("isContentLocked");
            _buyButtonHighlight = ViewModel.Bool("buyButtonHighlight");
            _renderTexture = ViewModel.Registry<ModelComponentTexture>("renderTexture");
            _isRentAvailable = ViewModel.Bool("isRentAvailable");
            _rentedItemsAmount = ViewModel.Text("rentedItemsAmount");
            _rentLimit = ViewModel.Text("rentLimit");
            _isRentLimitReached = ViewModel.Bool("isRentLimitReached");
            _isPrimaryPurchaseButton = ViewModel.Bool("isPrimaryPurchaseButton");
            
            var modelRotation = ViewModel.Registry<ModelComponentVector2>("modelRotation");
            // Every change of the rotation vector is re-raised as OnModelRotated with the new
            // value.
            SubscribeAggregator.Redispatch(modelRotation.Value.OnValueChanged, OnModelRotated);
            
            NavigationWidget = controllersContainer.Registry<GuiControllerHangarNavigationWidget>("navigation");

            var fractionTabs = ViewModel.Registry<ComponentModelTabsContainer>("factionTabs");
            _fractionTabs = this.CreateInnerController<GUIControllerTabsContainer, GUIModelTabsContainer>(new GUIModelTabsContainer(fractionTabs));
            // Tabs are created before the click listener is attached, and SelectFaction and
            // HighlightFaction later look them up by faction name.
            CreateTabs();

            SubscribeAggregator.ListenEvent<TabEventArgs>(_fractionTabs.OnTabClick, HandleClickFractionTab);

            _pager = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("pager");
            
            _isCharacter = ViewModel.Bool("isCharacter");
            DetailCharacterController = controllersContainer.RegistryComponent<GuiControllerHangarCharacter>("characterDetailWidget", new GuiControllerHangarCharacter(ItemId.ValueOf(0)));
            DetailWeaponDescriptionWidget = controllersContainer.Registry<GuiControllerDetailWeaponDescriptionComponent>("detailWeaponDescription");
            AbilitiesDescription = controllersContainer.Registry<AbilityDescriptions.GuiControllerAbilityDescriptionsWidget>("abilitiesDescriptionWidget");
            HasFactionTabs = ViewModel.Bool("hasFactionTabs");
            _isActive = ViewModel.Bool("isActive");
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // The base uninit handles the main aggregator. Pager handlers sit in their own
            // aggregator and have to be released here.
            _pagerSubscribeAggregator.Unsubscribe();
        }

        private void CreateTabs()
        {
            // RemoveAll first, so a repeated call rebuilds the tab set instead of adding a second
            // tab per faction.
            _fractionTabs.RemoveAll();
            foreach (var fraction in Faction.All)
            {
                CreateTab(fraction);
            }
        }

        public void SelectFaction(Faction faction)
        {
            _fractionTabs.SelectTab(faction.Name);
        }

        public void SetRenderTexture(RenderTexture texture)
        {
            _renderTexture.Img.Value = texture;
        }
        
        public void SetIsCharacter(bool isCharacter)
        {
            _isCharacter.Value.Value = isCharacter;
        }

        /// <summary>
        /// Example: rentedItems 3 and rentLimit 3 mark the limit as reached, so rentButton is
        /// disabled and purchase becomes the primary button. With 2 of 3 and rent available,
        /// purchase is not primary. When rent is unavailable, purchase is primary whatever the
        /// counts.
        /// </summary>
        public void InitRent(bool isRentAvailable, int rentedItems, int rentLimit)
        {
            _isRentAvailable.Value.Value = isRentAvailable;
            _rentedItemsAmount.Text.Value = rentedItems.ToString();
            _rentLimit.Text.Value = rentLimit.ToString();
            var isRentLimitReached = rentedItems >= rentLimit;
            _isRentLimitReached.Value.Value = isRentLimitReached;
            _rentButton.SetDisable(isRentLimitReached);
            _isPrimaryPurchaseButton.Value.Value = !isRentAvailable || isRentLimitReached;
        }
        
        /// <summary>
        /// Rebuilds the pager with one page per item, keyed "0" to total-1, and only page 0 starts
        /// switched on. A total of 0 leaves the pager empty.
        /// </summary>
        public void InitItems(uint total)
        {
            // Old page handlers are released before the pages are cleared, so a discarded page can
            // no longer raise OnPageSelected.
            _pagerSubscribeAggregator.Unsubscribe();
            
            _pager.Model.Clear();
            for (var i = 0U; i < total; i++)
            {
                var pageContainer = new ModelsComponentContainer();
                var isOnComponent = pageContainer.Registry<ModelComponentBool>("isOn");
                isOnComponent.Value.Value = i == 0;
                
                var buttonComponent = pageContainer.Registry<ModelComponentClicked>("button");
                // Copying the loop counter gives each closure its own index. Capturing i directly
                // would make every page report the same value.
                var pageIndex = i;
                _pagerSubscribeAggregator.ListenEvent<GameEventArgs>(buttonComponent.OnEvent,
                    (_, _) =>
                    {
                        OnPageSelected?.Dispatch(this, new GameEventSimpleArg<uint>(pageIndex));
                    });
                
                _pager.Model.Add(i.ToString(), pageContainer);
            }
        }
        
        /// <summary>
        /// Enables or disables the arrows at the ends and switches on exactly the page at
        /// itemIndex. Pages are matched by their position in the pager's Values enumeration, not by
        /// key. Example with 4 pages and itemIndex 3: previous is enabled, next is disabled, and
        /// only the fourth page is on.
        /// </summary>
        public void SetItemIndex(uint itemIndex)
        {
            _previousButton.SetDisable(itemIndex == 0);
            _nextButton.SetDisable(itemIndex == _pager.Model.Count - 1);
            
            var index = 0;
            foreach (var model in _pager.Model.Values)
            {
                var isOn = model.Get<ModelComponentBool>("isOn");
                isOn.Value.Value = index == itemIndex;

                index++;
            }
        }

        public void SelectItem(string name, string className, Sprite classIcon)
        {
            _itemName.Text.Value = name;
            _className.Text.Value = className;
            _classIcon.Img.Value = classIcon;
        }

        public void SetHighlightForBuyButton(bool isHighlighted)
        {
            _buyButtonHighlight.Value.Value = isHighlighted;
        }

        /// <summary>
        /// Icon and color come from the same currency description, so the price display always
        /// matches one currency.
        /// </summary>
        public void SetPrice(int price, CurrencyIconsSettings.CurrencyDescription description)
        {
            _price.Text.Value = price.ToString();
            _currencyIcon.Img.Value = description.icon;
            _currencyColor.Value.Value = description.color;
        }

        /// <summary>
        /// The flag and its explanatory text are set together, so the text is replaced even when
        /// isEnough is true.
        /// </summary>
        public void SetIsEnoughCurrency(bool isEnough, string notEnoughCurrencyText)
        {
            _hasEnoughCurrency.Value.Value = isEnough;
            _notEnoughCurrencyText.Text.Value = notEnoughCurrencyText;
        }

        public void SetIsLocked(bool isLocked, string unlockInstruction)
        {
            _isLocked.Value.Value = isLocked;
            _unlockInstructions.Text.Value = unlockInstruction;
        }

        /// <summary>
        /// The clicked tab is selected here before OnChangeFaction is raised, and its id is parsed
        /// back into a Faction.
        /// </summary>
        private void HandleClickFractionTab(object sender, TabEventArgs args)
        {
            var tabId = args.Model.ID.Value;
            _fractionTabs.SelectTab(tabId);
            var faction = Faction.ValueOf(tabId);
            OnChangeFaction.Dispatch(this, new GameEventSimpleArg<Faction>(faction));
        }

        private void CreateTab(Faction fraction)
        {
            var tabId = fraction.ToString();
            var tab = _fractionTabs.AddTab<GuiControllerFactionTab, GUIModelTab>(tabId);
            tab.SetFaction(fraction);
        }

        /// <summary>
        /// Each faction's tab is written on every call, so a tab stays highlighted only while
        /// highlightedFaction.Is returns true for it.
        /// </summary>
        public void HighlightFaction(Maybe<Faction> highlightedFaction)
        {
            foreach (var faction in Faction.All)
            {
                _fractionTabs.GetTab(faction.Name).SetHighlighted(highlightedFaction.Is(faction));
            }
        }

        public void SetActive(bool isActive)
        {
            _isActive.Value.Value = isActive;
        }
    }
}
