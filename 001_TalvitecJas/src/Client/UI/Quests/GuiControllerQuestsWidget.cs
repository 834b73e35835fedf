/*
 * Connects the lobby's quests button to a public click event and keeps an "isHighlighted" flag in
 * the model. The flag is true while the content highlight controller's menu tab is the quests tab.
 * It is set once at init and then again each time the controller's `MenuTab` value changes.
 */
#region

using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.LobbyMainScreen;
using Talvitec.Jas.Shared.Extensions;
using Zenject;

#endregion

namespace Talvitec.Jas.Client.UI.Quests
{
    [UsedImplicitly]
    public sealed class GuiControllerQuestsWidget : GuiControllerComponentBase<GuiModelComponentSubComponentContainer>
    {
#region Private Fields

        [Inject] private readonly Jas.Client.ContentHighlightService.IContentHighlightController _highlightController;

        private ModelComponentBool _isHighlighted;

#endregion

#region Properties

        public GameEvent<GameEventArgs> OnQuestsClick { get; } = new GameEvent<GameEventArgs>();

#endregion

        protected override void CustomInit()
        {
            base.CustomInit();
            var modelContainer = Model.ComponentContainer.Value;
            var modelComponentClicked = modelContainer.Clicked("button");
            // Re-raises the model's button click as `OnQuestsClick` so outside code does not need
            // to reach the model.
            SubscribeAggregator.Redispatch(modelComponentClicked, OnQuestsClick);
            _isHighlighted = modelContainer.Bool("isHighlighted");
            SubscribeAggregator.ListenEvent(_highlightController.MenuTab.OnValueChanged, UpdateTabHighlight);
            // Sets the flag immediately, because the listener above only fires on later changes.
            UpdateTabHighlight();
        }

        private void UpdateTabHighlight()
        {
            _isHighlighted.Value.Value = _highlightController.MenuTab.Value.Is(LobbyMenuTab.Quests);
        }
    }
}
