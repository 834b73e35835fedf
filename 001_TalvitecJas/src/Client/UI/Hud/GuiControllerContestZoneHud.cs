/*
 * Contest-zone HUD controller. CustomInit wraps the view model in a ContestZoneHudModel and plays
 * a UI sound when its State changes. The three Update methods move State between Activating,
 * Contest and the end results Win, Lose or Draw, and fill in the countdown, player counts and
 * slider values. _model exists only between CustomInit and CustomUninit, so the Update methods
 * must be called in that window.
 */
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;
using Zenject;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerContestZoneHud : GuiControllerShooterBase<ModelsComponentContainer>
    {
        [Inject] private readonly ISoundService _soundService;

        private ContestZoneHudModel _model;

        protected override void CustomInit()
        {
            base.CustomInit();

            _model = new ContestZoneHudModel(ViewModel);
            // TryPlayStateSound runs on State's change event, so each new state plays its sound.
            SubscribeAggregator.ListenEvent<GenericEventArg<ContestZoneHudModel.ContestState>>(_model.State.OnValueChanged, TryPlayStateSound);
        }

        protected override void CustomUninit()
        {
            // The model is terminated before the reference is dropped, and only then does the base
            // uninit run.
            _model.Term();
            _model = null;

            base.CustomUninit();
        }

        public void UpdateActivatingState(float secondsTillStart)
        {
            // Rounds up before truncating, so 2.1 seconds shows "3", 0.0001 shows "1" and 0 shows
            // "0".
            _model.SecondsTillStart.Text.Value = ((int)Mathf.Ceil(secondsTillStart)).ToString();
            _model.State.Value = ContestZoneHudModel.ContestState.Activating;
        }

        public void UpdateContestState(int friendlyPlayers, int enemyPlayers, float sliderPos, float sliderSign, float sliderMoveDir)
        {
            // State is set before the counts and slider values are written.
            _model.State.Value = ContestZoneHudModel.ContestState.Contest;

            _model.FriendlyPlayerCount.Value = friendlyPlayers;
            _model.EnemyPlayerCount.Value = enemyPlayers;

            _model.SliderPos.Value = sliderPos;
            _model.SliderSign.Value = sliderSign;
            _model.SliderMoveDir.Value = sliderMoveDir;
        }

        public void UpdateEndingState(int playerTeamScore, int enemyTeamScore)
        {
            // The player's score is checked first: scores (1, 1) give Win, (0, 2) give Lose and
            // (0, 0) give Draw.
            if (playerTeamScore > 0)
                _model.State.Value = ContestZoneHudModel.ContestState.Win;
            else if (enemyTeamScore > 0)
                _model.State.Value = ContestZoneHudModel.ContestState.Lose;
            else
                _model.State.Value = ContestZoneHudModel.ContestState.Draw;
        }

        private void TryPlayStateSound(object sender, GenericEventArg<ContestZoneHudModel.ContestState> args)
        {
            // Activating and Draw have no case, so they play no sound.
            switch (args.Value)
            {
                case ContestZoneHudModel.ContestState.Contest:
                    _soundService.SendUISoundEvent(UISoundEventTypes.ZoneOfContestActivation);
                    break;
                case ContestZoneHudModel.ContestState.Win:
                    _soundService.SendUISoundEvent(UISoundEventTypes.ZoneOfContestWin);
                    break;
                case ContestZoneHudModel.ContestState.Lose:
                    _soundService.SendUISoundEvent(UISoundEventTypes.ZoneOfContestLose);
                    break;
            }
        }
    }
}
