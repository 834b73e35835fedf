/*
 * Backs the confirmation pop-up for rerolling a quest. CustomInit redispatches the confirm and
 * cancel button clicks as OnRerollButtonClicked and OnCancelButtonClicked, and binds two text
 * components. Callers fill those texts through the two setters, which need CustomInit to have run
 * first.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;

namespace Talvitec.Jas.Client.UI.Quests
{
    public sealed class GuiControllerQuestRerollConfirmationPopUp : GuiControllerShooterBase<ModelsComponentContainer>
    {
        public GameEvent<GameEventArgs> OnRerollButtonClicked { get; } = new GameEvent<GameEventArgs>();
        public GameEvent<GameEventArgs> OnCancelButtonClicked { get; } = new GameEvent<GameEventArgs>();
        
        private ModelComponentText _rerollsLeftDescription;
        private ModelComponentText _rerollsLeftAmount;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            var confirmButton = ViewModel.Clicked("confirmButton");
            SubscribeAggregator.Redispatch(confirmButton.OnEvent, OnRerollButtonClicked);

            var cancelButton = ViewModel.Clicked("cancelButton");
            SubscribeAggregator.Redispatch(cancelButton.OnEvent, OnCancelButtonClicked);

            _rerollsLeftDescription = ViewModel.Text("rerollsLeftDescription");
            _rerollsLeftAmount = ViewModel.Text("rerollsLeftAmount");
        }

        /// <summary>
        /// The key is translated here, so callers pass a localization key, not ready text.
        /// </summary>
        public void SetRerollsLeftDescriptionKey(string localizationKey)
        {
            _rerollsLeftDescription.Text.Value = localization.GetTranslate(localizationKey);
        }
        
        /// <summary>
        /// Shows the bare number. Any wording around it comes from the description text.
        /// </summary>
        public void SetRerollsLeftAmount(int amount)
        {
            _rerollsLeftAmount.Text.Value = amount.ToString();
        }
    }
}
