/*
 * Drives the team-deathmatch HUD: the two team mech dashboards, the match timer, team score texts
 * and several visibility flags, all registered in the view model during CustomInit. The setters
 * write to the model only when the shown value would change. The timer shows minutes and seconds
 * only. The public methods use fields created in CustomInit, so they must not be called before it
 * runs.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerTdmMatchInfo: GuiControllerShooterBase<ModelsComponentContainer>
    {
        private GuiControllerComponentPlayerMechDashboard _unionPlayersMechDashboard;
        private GuiControllerComponentPlayerMechDashboard _enemyPlayersMechDashboard;
        private ModelComponentText _timer;
        private TimeSpan _timeToEnd;
        private float _timeToEndGameView;
        private int _enemyTeamScores;
        private ModelComponentText _enemyTeamScoresView;
        private int _unionTeamScores;
        private ModelComponentText _unionTeamScoresView;
        private ModelComponentBool _isVisible;
        private ModelComponentBool _beaconRushModeHudVisible;
        private GuiModelComponentAnimator _timerAnimator;
        private ModelComponentBool _isTimerVisible;

        /// <summary>
        /// The timer starts visible and both scores start at zero, with matching texts, so the
        /// first real score is written even when it is nonzero.
        /// </summary>
        protected override void CustomInit()
        {
            base.CustomInit();
            // The dashboards live in an inner controller container built on the same view model,
            // under "mechUnionPlayerStatusBoard" and "mechEnemyPlayerStatusBoard".
            var components = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _unionPlayersMechDashboard = components.RegistryComponent("mechUnionPlayerStatusBoard", new GuiControllerComponentPlayerMechDashboard());
            _enemyPlayersMechDashboard = components.RegistryComponent("mechEnemyPlayerStatusBoard", new GuiControllerComponentPlayerMechDashboard());
            _timerAnimator = ViewModel.RegistryComponent("timerAnimator", new GuiModelComponentAnimator());
            _timer = ViewModel.RegistryComponent("timer", new ModelComponentText());
            _isVisible = ViewModel.RegistryComponent("isVisible", new ModelComponentBool());
            _unionTeamScoresView = ViewModel.RegistryComponent("unionTeamHpScore", new ModelComponentText());
            _enemyTeamScoresView = ViewModel.RegistryComponent("enemyTeamHpScore", new ModelComponentText());
            _beaconRushModeHudVisible = ViewModel.RegistryComponent("beaconRushHudVisible", new ModelComponentBool());
            _isTimerVisible = ViewModel.Registry<ModelComponentBool>("isTimerVisible");
            _isTimerVisible.Value.Value = true;
            _unionTeamScores = 0;
            _unionTeamScoresView.Text.Value = "0";
            _enemyTeamScores = 0;
            _enemyTeamScoresView.Text.Value = "0";
        }

        public void SetBeaconHudRushVisible(bool isVisible)
        {
            _beaconRushModeHudVisible.Value.Value = isVisible;
        }

        public void SetVisible(bool isVisible)
        {
            _isVisible.Value.Value = isVisible;
        }

        public void SetTimerVisible(bool isVisible)
        {
            _isTimerVisible.Value.Value = isVisible;
        }

        /// <summary>
        /// union picks the board: true goes to the union dashboard, false to the enemy one.
        /// </summary>
        public void CreateOrUpdatePlayer(int id, int mechCount, bool union)
        {
            if (union)
            {
                _unionPlayersMechDashboard.CreateOrUpdatePlayer(id, mechCount);
            }
            else
            {
                _enemyPlayersMechDashboard.CreateOrUpdatePlayer(id, mechCount);
            }
        }

        /// <summary>
        /// The team is not passed, so the id is removed from both dashboards.
        /// </summary>
        public void RemovePlayer(int id)
        {
            _unionPlayersMechDashboard.RemovePlayer(id);
            _enemyPlayersMechDashboard.RemovePlayer(id);
        }

        /// <summary>
        /// Takes seconds left and updates the text only when the mm:ss changes; 75.4 then 75.9 both
        /// read "01:15", so the second call writes nothing.
        /// </summary>
        public void SetTimeToEndGame(float value)
        {
            if (Mathf.Abs(value - _timeToEndGameView) > 0.001f)
            {
                var time = TimeSpan.FromSeconds(value);
                // TimeSpan.Minutes excludes whole hours, so 3700 s shows "01:40".
                if (_timeToEnd.Minutes != time.Minutes || _timeToEnd.Seconds != time.Seconds)
                {
                    // The saved value moves only when the text changes, so the 0.001 test compares
                    // against the value that last changed the text.
                    _timeToEndGameView = value;
                    _timeToEnd = time;
                    _timer.Text.Value = $"{time.Minutes:00}:{time.Seconds:00}";
                }
            }
        }

        public void SetEnemyTeamScores(int newScores)
        {
            // Skipping unchanged scores avoids rebuilding the string and raising a model change
            // every update.
            if (_enemyTeamScores == newScores)
            {
                return;
            }

            _enemyTeamScores = newScores;
            _enemyTeamScoresView.Text.Value = _enemyTeamScores.ToString();
        }
        
        public void SetUnionTeamScores(int newScores)
        {
            if (_unionTeamScores == newScores)
            {
                return;
            }

            _unionTeamScores = newScores;
            _unionTeamScoresView.Text.Value = _unionTeamScores.ToString();
        }
    }
}
