/*
 * Matchmaking wait screen that shows the player's division with marks and a whole-seconds counter.
 * CustomInit binds the text and back button, forwards back clicks to OnBackButtonPressed, and
 * starts the Process coroutine. The coroutine updates the counter once per frame until
 * CustomUninit sets _stopped.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.Localizations;
using Talvitec.Jas.Client.SceneManagement;
using Talvitec.Jas.Meta.Model.Leagues;
using UnityEngine;
using Zenject;
using static Talvitec.Jas.Meta.Model.Leagues.LeaguesPlayerTrait;

namespace Talvitec.Jas.Client.UI.Leagues
{
    public class GuiLeaguesWaitPlayerInMatchMakingScreen : GuiScreenBase
    {
        public GameEvent<GameEventArgs> OnBackButtonPressed { get; } = new GameEvent<GameEventArgs>();
        
        /// <summary>
        /// Last whole-second value written to the text; it is kept between frames so the text is
        /// only updated on change.
        /// </summary>
        private int _counter;
        private bool _stopped;
        
        private ModelComponentText _waitingText;
        private ModelComponentClicked _backButton;
        private GuiLeagueDivisionWidget _divisionWidget;

        protected override void CustomInit()
        {
            base.CustomInit();

            _waitingText = ViewModel.Text("waitText");
            _backButton = ViewModel.Clicked("backButton");

            var innerContainer = CreateInnerContainer();
            _divisionWidget = innerContainer.RegistryComponent("divisionWidget", new GuiLeagueDivisionWidget(resourceContext));
            SubscribeAggregator.Redispatch(_backButton.OnEvent, OnBackButtonPressed);
            // The coroutine runs on aib and ends by itself once _stopped is set.
            aib.RegisterIEnumerateProcessor(Process());
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // The loop sees this flag on its next frame and exits, which ends the counter.
            _stopped = true;
        }

        public void SetDivision(PlayerDivision division)
        {
            _divisionWidget.SetDivision(division.Division);
            _divisionWidget.SetDivisionMarks(division.Division, division.DivisionMarks);
            _divisionWidget.EnableMarksContainer();
        }

        private IEnumerator Process()
        {
            // Real time is used, so the counter ignores Time.timeScale.
            var startTime = Time.realtimeSinceStartup;
            _waitingText.Text.Value = _counter.ToString();

            while (!_stopped)
            {
                // The cast truncates, e.g. 2.7 s gives 2. The text changes only when this whole
                // number differs from _counter.
                var elapsedSeconds = (int)(Time.realtimeSinceStartup - startTime);
                if (elapsedSeconds != _counter)
                {
                    _counter = elapsedSeconds;
                    _waitingText.Text.Value = _counter.ToString();
                }
                
                // Waits one frame per loop, so the elapsed time is checked every frame.
                yield return null;
            }
        }
    }
}
