/*
 * Controls the hangar's top navigation bar: the localized screen title, the back button and that
 * button's highlight flag. CustomInit creates the components and forwards back clicks to
 * OnClickBack, and CustomUninit removes that forwarding.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hangar
{
    public class GuiControllerHangarNavigationWidget : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
        /// <summary>
        /// Turns the key passed to SetScreenName into the displayed title.
        /// </summary>
        [Inject] readonly ILocalizationManager _localizationManager;

        ModelComponentText _screenNameComponent;
        private ModelComponentBool _highlight;
        readonly SubscribeAggregator _subscribeAggregator = new SubscribeAggregator();

        public GameEvent<GameEventArgs> OnClickBack { get; } = new GameEvent<GameEventArgs>();

        /// <summary>
        /// Writes into the component created in CustomInit, so it can be used only after
        /// initialization.
        /// </summary>
        public void SetScreenName(string localizationKey)
        {
            _screenNameComponent.Text.Value = _localizationManager.GetTranslate(localizationKey);
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            var components = Model.ComponentContainer.Value;
            _screenNameComponent = components.RegistryComponent("screenName", new ModelComponentText());
            var backButton = components.RegistryComponent("backButton", new ModelComponentClicked());
            _highlight = components.Registry<ModelComponentBool>("backButtonHighlight");
            // The highlight starts off on each init; only SetBackButtonHighlight turns it on.
            _highlight.Value.Value = false;
            // Every back-button click is re-sent as OnClickBack, so listeners never touch the
            // button itself.
            _subscribeAggregator.Redispatch(backButton.OnEvent, OnClickBack);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Removes the OnClickBack forwarding so a torn-down widget no longer raises it.
            _subscribeAggregator.Unsubscribe();
        }

        public void SetBackButtonHighlight(bool isHighlighted)
        {
            _highlight.Value.Value = isHighlighted;
        }
    }
}
