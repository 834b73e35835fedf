/*
 * Shows the end-of-match title for a win, defeat or draw, then moves on by itself. SetResult sets
 * three mutually exclusive view flags. StartAnimation runs a coroutine that fires the animation
 * event matching those flags, waits redirectDelay seconds, and raises OnClickNext. Uninit stops
 * the coroutine so the screen can be torn down mid-animation.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;

namespace Talvitec.Jas.Client.UI.EndMatch
{
    public class GuiControllerEndMatchTitleScreen : GuiControllerShooterBase<ModelsComponentContainer>, IEndMatchScreenController
    {
        public GameEvent<GameEventArgs> OnClickNext { get; } = new GameEvent<GameEventArgs>();

        private ICoroutineProcessor _animationProcess;
        private ModelComponentFloat _redirectDelay;
        private ModelComponentBool _isWin;
        private ModelComponentEvent<GameEventArgs> _winAnimation;
        private ModelComponentEvent<GameEventArgs> _defeatAnimation;
        private ModelComponentBool _isLose;
        private ModelComponentBool _isDraw;
        private ModelComponentEvent<GameEventArgs> _drawAnimation;

        protected override void CustomInit()
        {
            base.CustomInit();
            _redirectDelay = ViewModel.Registry<ModelComponentFloat>("redirectDelay");
            _isWin = ViewModel.Registry<ModelComponentBool>("isWin");
            _isLose = ViewModel.Registry<ModelComponentBool>("isLose");
            _isDraw = ViewModel.Registry<ModelComponentBool>("isDraw");
            _winAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("win");
            _defeatAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("defeat");
            _drawAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("draw");
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Stopping here keeps the pending coroutine from raising OnClickNext after the screen
            // is uninitialised.
            _animationProcess?.Stop();
            _animationProcess = null;
        }

        public void SetResult(MatchResult result)
        {
            _isWin.Value.Value = result == MatchResult.Win;
            _isLose.Value.Value = result == MatchResult.Defeat;
            _isDraw.Value.Value = result == MatchResult.Draw;
        }

        public void StartAnimation()
        {
            _animationProcess = aib.RegisterIEnumerateProcessor(AnimationProcess());
        }

        private IEnumerator AnimationProcess()
        {
            // Falls through to the draw animation whenever neither win nor lose is set, which
            // includes the case where SetResult was never called.
            var animationEvent = _isWin.Value.Value ? _winAnimation :
                                 _isLose.Value.Value ? _defeatAnimation : _drawAnimation;

            animationEvent.OnEvent.Dispatch(this, null);

            // The delay is read only when execution reaches this point, so it takes the value of
            // redirectDelay at the moment the animation event fires.
            yield return new CoroutineSystemWaitForSeconds(_redirectDelay.Value.Value);

            // Raises the same event a listener would get from a "next" action, so callers move on
            // without user input.
            OnClickNext.Dispatch(this, null);
        }
    }
}
