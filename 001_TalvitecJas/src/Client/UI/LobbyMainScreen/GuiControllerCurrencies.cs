/*
 * Drives the currency bar view by binding named model components: two button flags, three click
 * events, a tokens flag and two keyed containers, one for currencies and one for tokens. For each
 * entry it builds a small model that holds the amount text, an icon and a color. Icons come from
 * two settings assets that CustomInit loads under a resource context and CustomUninit releases, so
 * entries can be added only between those two calls. A caller such as CurrenciesViewService
 * refreshes it by clearing a section and adding its entries again.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.ExampleImplementation;
using Talvitec.Jas.Client.Settings;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Services.ResourcesStorageService;
using Zenject;

namespace Talvitec.Jas.Client.UI.LobbyMainScreen
{
    public sealed class GuiControllerCurrencies : GuiControllerShooterBase<ModelsComponentContainer>
    {
        /// <summary>
        /// Raised when the bound addButton component is clicked; the settings and token events are
        /// forwarded the same way in CustomInit.
        /// </summary>
        public GameEvent<GameEventArgs> OnAddButtonClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnSettingsButtonClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnAddTokensButtonClicked { get; } = new GameEvent<GameEventArgs>();

        [Inject]
        private readonly IResourceContextManager _resourceContextManager;

        private ModelComponentDictionaryComponentsContainer _currencyContainer;
        private ModelComponentDictionaryComponentsContainer _tokensContainer;
        private ModelComponentBool _hasAddButton;
        private ModelComponentBool _hasSettingsButton;
        private ModelComponentBool _hasTokens;

        private IResourceRequestHandle<CurrencyIconsSettings> _iconsSettingsHolder;
        private IResourceRequestHandle<TokenIconsSettings> _tokenIconsSettingsHolder;

        /// <summary>
        /// Key looked up in the init params' Data to pick the resource context used to load the
        /// icon assets.
        /// </summary>
        public const string ResourceContextKey = "resourcesContextKey";

        protected override void CustomInit()
        {
            base.CustomInit();

            _hasAddButton = ViewModel.Registry<ModelComponentBool>("hasAddButton");
            _hasSettingsButton = ViewModel.Registry<ModelComponentBool>("hasSettingsButton");
            var addButton = ViewModel.Registry<ModelComponentClicked>("addButton");
            var settingsButton = ViewModel.Registry<ModelComponentClicked>("settingsButton");
            
            
            SubscribeAggregator.Redispatch(addButton, OnAddButtonClicked);
            SubscribeAggregator.Redispatch(settingsButton, OnSettingsButtonClicked);
            SubscribeAggregator.Redispatch(ViewModel.Clicked("addTokensButton"), OnAddTokensButtonClicked);

            _currencyContainer = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("container");
            _tokensContainer = ViewModel.Registry<ModelComponentDictionaryComponentsContainer>("tokensContainer");
            _hasTokens = ViewModel.Registry<ModelComponentBool>("hasTokens");
            
            // The lobby context is the default; when the dialog was opened with
            // GuiControllerSimpleParams, the context stored under ResourceContextKey in its Data
            // is used instead, cast to string.
            string resourceContextKey = "lobbyResourcesContext";
            var paramsInitParams = GetInitialParams<GuiControllerSimpleParams>();
            
            if (paramsInitParams != null)
            {
                resourceContextKey = (string)paramsInitParams.Data[ResourceContextKey];
            }

            // Both handles are kept in fields so CustomUninit can release them, and Create and
            // CreateToken read their Value.
            _iconsSettingsHolder = _resourceContextManager.GetAsset<CurrencyIconsSettings>(@"Settings/CurrencyIconsSettings", resourceContextKey);
            _tokenIconsSettingsHolder =
                _resourceContextManager.GetAsset<TokenIconsSettings>(@"Settings/TokenIconsSettings", resourceContextKey);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            _resourceContextManager.ReleaseAssetHolder(_iconsSettingsHolder);
            _resourceContextManager.ReleaseAssetHolder(_tokenIconsSettingsHolder);
        }

        public void SetAddButtonState(bool isVisible)
        {
            _hasAddButton.Value.Value = isVisible;
        }

        public void SetSettingsButtonState(bool isVisible)
        {
            _hasSettingsButton.Value.Value = isVisible;
        }
        
        public void ClearCurrencies()
        {
            // Empties only the currency container; tokens are cleared separately by ClearTokens.
            _currencyContainer.Model.Clear();
        }

        public void Add(Currency currency, int amount)
        {
            var container = Create(currency, amount);
            
            // Entries are keyed by currency name in the container.
            _currencyContainer.Model.Add(currency.Name, container);
        }
        public void ClearTokens()
        {
            _tokensContainer.Model.Clear();
        }

        public void AddToken(Currency currency, int amount)
        {
            // The tokens flag is switched on by the first token added, and later tokens find it
            // already true and skip the write.
            if (!_hasTokens.Value.Value)
                _hasTokens.Value.Value = true;
            
            var container = CreateToken(currency, amount);
            
            _tokensContainer.Model.Add(currency.Name, container);
        }

        /// <summary>
        /// Builds one currency entry: the amount as decimal text, for example 1500 becomes "1500",
        /// plus the icon and color described for this currency in the currency icon settings.
        /// </summary>
        private ModelsComponentContainer Create(Currency currency, int amount)
        {
            var container = new ModelsComponentContainer();

            var amountComponent = container.Registry<ModelComponentText>("amount");
            amountComponent.Text.Value = amount.ToString();

            var description = _iconsSettingsHolder.Value.GetDescription(currency);
            var icon = container.Registry<ModelComponentImage>("icon");
            icon.Img.Value = description.icon;
            var color = container.Registry<ModelComponentColor>("color");
            color.Value.Value = description.color;
            return container;
        }
        
        private ModelsComponentContainer CreateToken(Currency currency, int amount)
        {
            var container = new ModelsComponentContainer();

            var amountComponent = container.Registry<ModelComponentText>("amount");
            amountComponent.Text.Value = amount.ToString();

            // Token icons come from the separate token settings asset, not the currency one.
            var description = _tokenIconsSettingsHolder.Value.GetDescription(currency);
            var icon = container.Registry<ModelComponentImage>("icon");
            icon.Img.Value = description.icon;
            var color = container.Registry<ModelComponentColor>("color");
            // Unlike Create, only the icon is taken from the settings; every token gets white as
            // its color.
            color.Value.Value = UnityEngine.Color.white;
            return container;
        }
    }
}
