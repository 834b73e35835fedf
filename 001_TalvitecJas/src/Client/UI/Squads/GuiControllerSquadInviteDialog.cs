/*
 * Runs a popup for an incoming squad invite. It shows a localized message naming the inviting
 * player, forwards accept and decline clicks as OnAcceptClick and OnDeclinedClick, and counts down
 * the invite's remaining time. The countdown reads the time from SquadInviteIncome at each step,
 * so the display follows its TimeTillExpire. CustomInit must run first, since InitMessage and
 * StartCountdown write to the components it registers.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.MatchMaking.Squads;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Squads
{
    public sealed partial class GuiControllerSquadInviteDialog : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject] private ILocalizationManager _localization;
        
        private ModelComponentText _messageTextComponent;
        private ModelComponentText _declineButtonTextComponent;
        private ModelComponentFloat _progressComponent;
        
        public GameEvent<GameEventArgs> OnAcceptClick { get; } = new();
        public GameEvent<GameEventArgs> OnDeclinedClick { get; } = new();

        protected override void CustomInit()
        {
            base.CustomInit();
            
            ModelComponentClicked acceptClicked = ViewModel.RegistryComponent("acceptButton", new ModelComponentClicked());
            SubscribeAggregator.Redispatch(acceptClicked.OnEvent, OnAcceptClick);
            
            ModelComponentClicked declineClicked = ViewModel.RegistryComponent("declineButton", new ModelComponentClicked());
            SubscribeAggregator.Redispatch(declineClicked.OnEvent, OnDeclinedClick);
            
            _messageTextComponent = ViewModel.RegistryComponent("message", new ModelComponentText());

            var acceptButtonTextComponent = ViewModel.RegistryComponent("acceptButtonText", new ModelComponentText());
            // The accept label is translated once here; the decline label is filled later by
            // UpdateRemainingTimeLabel because it includes the remaining seconds.
            acceptButtonTextComponent.Text.Value = _localization.GetTranslate("squad_invite_popup_accept_button");
            _declineButtonTextComponent = ViewModel.RegistryComponent("declineButtonText", new ModelComponentText());

            _progressComponent = ViewModel.RegistryComponent("timer", new ModelComponentFloat());
        }

        public void InitMessage(string playerNick)
        {
            // Only the nick is wrapped in bold tags before it is passed as the translation
            // argument.
            string playerNickWithTags = $"<b>{playerNick}</b>";
            _messageTextComponent.Text.Value = _localization.GetTranslate("squad_invite_popup_message", playerNickWithTags);
        }
        
        public void StartCountdown(SquadInviteIncome inviteIncome)
        {
            // The label and the bar are set right away, so the popup shows current values before
            // the first timer step runs.
            UpdateRemainingTimeLabel(GetRemainingSeconds(inviteIncome));
            UpdateRemainingTimeProgress(GetRemainingProgress(inviteIncome));
            aib.RegisterIEnumerateProcessor(TimerProcess(inviteIncome));
        }

        /// <summary>
        /// The share of the invite's lifetime still left: 1 when it arrives, 0 once it expires.
        /// </summary>
        private float GetRemainingProgress(SquadInviteIncome inviteIncome)
        {
            // Example: 12 seconds left of a 30-second timeout gives 0.4.
            return (float)(inviteIncome.TimeTillExpire.TotalSeconds / inviteIncome.ExpirationTimeout.TotalSeconds);
        }

        private int GetRemainingSeconds(SquadInviteIncome inviteIncome)
        {
            // Mathf.RoundToInt rounds to the nearest whole second, with halves going to the even
            // number: 4.4 gives 4, 4.6 gives 5, 4.5 gives 4.
            return Mathf.RoundToInt((float)inviteIncome.TimeTillExpire.TotalSeconds);
        }
        
        private IEnumerator TimerProcess(SquadInviteIncome inviteIncome)
        {
            // Starts from the same second that StartCountdown already displayed, so the label
            // isn't rewritten on the first step.
            int second = GetRemainingSeconds(inviteIncome);
            while (true)
            {
                float progress = GetRemainingProgress(inviteIncome);
                UpdateRemainingTimeProgress(progress);

                int newSecond = GetRemainingSeconds(inviteIncome);
                // The localized label is rebuilt only when the rounded second changes, while the
                // progress bar is updated at every step.
                if (!newSecond.Equals(second))
                {
                    second = newSecond;
                    UpdateRemainingTimeLabel(second);
                }

                yield return null;
            }
        }

        private void UpdateRemainingTimeLabel(int seconds)
        {
            _declineButtonTextComponent.Text.Value = _localization.GetTranslate("squad_invite_popup_decline_button", seconds);
        }
        
        private void UpdateRemainingTimeProgress(float progress)
        {
            _progressComponent.Value.Value = progress;
        }
    }
}
