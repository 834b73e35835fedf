/*
 * Drives the top HUD of a beacons match by writing into named view-model components: team HP
 * scores and bars, a main countdown shown in two text fields, a second timer shared with a
 * contest-zone timer controller, visibility flags and per-team player mech dashboards. CustomInit
 * must run first, since every setter writes into components it registers. Team HP is kept as raw
 * integers plus one shared maximum, and each change recomputes the affected score text and 0–1 bar
 * fill. Player updates go to the union or enemy dashboard according to a flag, while removal is
 * sent to both.
 */
using System;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerBeaconsMatchInfo : GuiControllerShooterBase<ModelsComponentContainer>
    {
        private int _enemyCurrentTeamHp;
        private ModelComponentFloat _enemyTeamHpProgress;
        private ModelComponentText _enemyTeamScore;
        /// <summary>
        /// _fTimeToEnd holds the last accepted raw seconds value and _timeToEnd the matching
        /// TimeSpan; SetTime compares against both to skip redundant text updates.
        /// </summary>
        private float _fTimeToEnd;
        /// <summary>
        /// Shared denominator for both team bars, which is why SetMaxTeamHp refreshes both sides.
        /// </summary>
        private int _maxTeamHp;
        private ModelComponentText _timer;
        private ModelComponentText _timer1;
        private ModelComponentTimer _timer2;
        private ModelComponentBool _contestZoneTimerMode;
        private TimeSpan _timeToEnd;
        private int _unionCurrentTeamHp;
        private ModelComponentFloat _unionTeamHpProgress;
        private ModelComponentText _unionTeamScore;
        private ModelComponentBool _isVisible;
        private ModelComponentBool _beaconRushModeHudVisible;
        private GuiModelComponentAnimator _timerAnimator;
        private GuiControllerContestZoneTimer _contestZoneTimerController;

        public GuiControllerComponentBeaconsDashboard BeaconsDashboard { get; private set; }
        private ModelComponentBool _isTimerVisible;
        
        
        private GuiControllerComponentPlayerMechDashboard _unionPlayersMechDashboard;
        private GuiControllerComponentPlayerMechDashboard _enemyPlayersMechDashboard;

        protected override void CustomInit()
        {
            base.CustomInit();
            // The player mech dashboards and the beacons dashboard are registered on this inner
            // container, while plain model components go straight onto ViewModel.
            var container = CreateInnerController<GuiControllersComponentContainer, ModelsComponentContainer>(ViewModel);
            _unionPlayersMechDashboard =
                container.RegistryComponent("mechUnionPlayerStatusBoard",
                    new GuiControllerComponentPlayerMechDashboard());
            _enemyPlayersMechDashboard =
                container.RegistryComponent("mechEnemyPlayerStatusBoard",
                    new GuiControllerComponentPlayerMechDashboard());
            _timerAnimator = ViewModel.RegistryComponent("timerAnimator",
                new GuiModelComponentAnimator());
            _timer = ViewModel.RegistryComponent("timer", new ModelComponentText());
            _timer1 = ViewModel.RegistryComponent("timer1", new ModelComponentText());
            _timer2 = ViewModel.RegistryComponent("timer2", new ModelComponentTimer());
            // The same timer instance is also registered under "zocTimer", so both keys resolve to
            // one object and see every value written to it.
            ViewModel.RegistryComponent("zocTimer", _timer2);
            // Both main timer texts show "00:00" until the first SetTime call that passes its
            // change checks.
            _timer.Text.Value = _timer1.Text.Value = "00:00";
            _contestZoneTimerMode = ViewModel.RegistryComponent("contestModeActive", new ModelComponentBool());
            _isVisible = ViewModel.RegistryComponent("isVisible", new ModelComponentBool());
            _unionTeamScore = ViewModel.RegistryComponent("unionTeamHpScore", new ModelComponentText());
            _enemyTeamScore = ViewModel.RegistryComponent("enemyTeamHpScore", new ModelComponentText());
            _unionTeamHpProgress = ViewModel.RegistryComponent("unionTeamHpBar", new ModelComponentFloat());
            _enemyTeamHpProgress = ViewModel.RegistryComponent("enemyTeamHpBar", new ModelComponentFloat());
            _beaconRushModeHudVisible = ViewModel.RegistryComponent("beaconRushHudVisible", new ModelComponentBool());
            // Fetched with Registry rather than created here, then defaulted to visible.
            _isTimerVisible = ViewModel.Registry<ModelComponentBool>("isTimerVisible");
            _isTimerVisible.Value.Value = true;
            var dataProvider = ViewModel.RegistryComponent("dataProvider", new BeaconsTopHudData());
            // The contest zone timer controller is given the data provider, the timer animator and
            // the same second-timer component registered above, so it works on those shared
            // models.
            _contestZoneTimerController = new GuiControllerContestZoneTimer(dataProvider, _timerAnimator, _timer2);
            BeaconsDashboard =
                container.RegistryComponent("beacons", new GuiControllerComponentBeaconsDashboard());
            
            // The maximum is set first so the following calls divide by 1000: enemy 700 gives a
            // bar of 0.7 and union 300 gives 0.3, with scores "700" and "300".
            SetMaxTeamHp(1000);
            SetEnemyCurrentTeamHp(700);
            SetUnionCurrentTeamHp(300);
        }

        public void SetBeaconHudRushVisible(bool isVisible)
        {
            _beaconRushModeHudVisible.Value.Value = isVisible;
        }
        
        public void SetVisible(bool isVisible)
        {
            _isVisible.Value.Value = isVisible;
        }

        public void SetContestZoneTimerMode(bool isEnabled)
        {
            _contestZoneTimerMode.Value.Value = isEnabled;
        }

        public void SetTimerVisible(bool isVisible)
        {
            _isTimerVisible.Value.Value = isVisible;
        }

        public void SetMaxTeamHp(int maxHp)
        {
            _maxTeamHp = maxHp;
            UpdateEnemyTeamHp();
            UpdateUnionTeamHp();
        }

        public void SetUnionCurrentTeamHp(int hp)
        {
            _unionCurrentTeamHp = hp;
            UpdateUnionTeamHp();
        }

        /// <summary>
        /// The flag picks one dashboard to receive the id and mech count; the other dashboard is
        /// not called.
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
        /// The id is sent to both dashboards because this method is not told which team the player
        /// was on.
        /// </summary>
        public void RemovePlayer(int id)
        {
            _unionPlayersMechDashboard.RemovePlayer(id);
            _enemyPlayersMechDashboard.RemovePlayer(id);
        }

        public void SetTime(float value)
        {
            // Changes under 0.001 s from the last accepted value are ignored.
            if (Mathf.Abs(value - _fTimeToEnd) <= 0.001f)
            {
                return;
            }

            var timeSpan = TimeSpan.FromSeconds(value);
            // Values that fall on the same minute and second are also skipped without advancing
            // _fTimeToEnd, so later calls compare against the last displayed value. E.g. after
            // 65.0 shows "01:05", 65.5 is dropped (still 1:05) and 64.9 gives "01:04".
            if (_timeToEnd.Minutes == timeSpan.Minutes && _timeToEnd.Seconds == timeSpan.Seconds)
            {
                return;
            }

            _fTimeToEnd = value;
            _timeToEnd = timeSpan;
            _timer.Text.Value = _timer1.Text.Value = $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        }

        /// <summary>
        /// Unlike SetTime there is no change filter: every call writes the TimeSpan into the shared
        /// second timer.
        /// </summary>
        public void SetSecondTimer(TimeSpan timeSpan)
        {
            _timer2.Value.Value = timeSpan;
        }

        public void SetEnemyCurrentTeamHp(int hp)
        {
            _enemyCurrentTeamHp = hp;
            UpdateEnemyTeamHp();
        }

        private void UpdateUnionTeamHp()
        {
            _unionTeamScore.Text.Value = _unionCurrentTeamHp.ToString();
            // Float division followed by Clamp01 keeps the fill in 0–1: 1200 of 1000 fills to 1
            // and negative HP to 0, while the score text still shows the raw number.
            _unionTeamHpProgress.Value.Value = Mathf.Clamp01(_unionCurrentTeamHp / (float) _maxTeamHp);
        }

        private void UpdateEnemyTeamHp()
        {
            _enemyTeamScore.Text.Value = _enemyCurrentTeamHp.ToString();
            // Same formula as the union side, using the shared _maxTeamHp.
            _enemyTeamHpProgress.Value.Value = Mathf.Clamp01(_enemyCurrentTeamHp / (float) _maxTeamHp);
        }
    }
}
