/*
 * Tutorial end-of-match screen that plays a fixed timed sequence and then raises OnClickNext by
 * itself. StartAnimation runs a coroutine that fires the two animation events and sets loadingBack
 * to false. It then waits showBackDelay seconds, sets loadingBack to true, waits redirectDelay
 * seconds and dispatches OnClickNext. Each delay is read from its registered float component when
 * that wait is created, and SetResult ignores the match result.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.UI.GuiSystem;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Game.Teams;

namespace Talvitec.Jas.Client.UI.EndMatch
{
    public class GuiControllerTutorialEndMatchScreen : GuiControllerShooterBase<ModelsComponentContainer>, IEndMatchScreenController
    {
        public GameEvent<GameEventArgs> OnClickNext { get; } = new GameEvent<GameEventArgs>();
        
        private ICoroutineProcessor _animationProcess;
        private ModelComponentBool _loadingBack;

        private ModelComponentFloat _showBackDelay;
        private ModelComponentFloat _redirectDelay;
        
        private ModelComponentEvent<GameEventArgs> _animation;
        private ModelComponentEvent<GameEventArgs> _textScaleAnimation;

        protected override void CustomInit()
        {
            base.CustomInit();

            _animation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("animation");
            _loadingBack = ViewModel.Registry<ModelComponentBool>("loadingBack");
            _textScaleAnimation = ViewModel.Registry<ModelComponentEvent<GameEventArgs>>("textScaleAnimation");

            _showBackDelay = ViewModel.Registry<ModelComponentFloat>("showBackDelay");
            _redirectDelay = ViewModel.Registry<ModelComponentFloat>("redirectDelay");
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();

            // Stops the sequence if the screen is uninitialised part-way through, so OnClickNext
            // is not raised afterwards.
            _animationProcess?.Stop();
            _animationProcess = null;
        }

        public void SetResult(MatchResult result)
        {
        }

        public void StartAnimation()
        { 
            // Each call starts a new process; only the latest one is kept in _animationProcess and
            // stopped on uninit.
            _animationProcess = aib.RegisterIEnumerateProcessor(AnimationProcess());
        }

        private IEnumerator AnimationProcess()
        {
            // Both animation events are dispatched with null arguments.
            _animation.OnEvent.Dispatch(this, null);
            _textScaleAnimation.OnEvent.Dispatch(this, null);
            _loadingBack.Value.Value = false;

            yield return new CoroutineSystemWaitForSeconds(_showBackDelay.Value.Value);
            _loadingBack.Value.Value = true;

            yield return new CoroutineSystemWaitForSeconds(_redirectDelay.Value.Value);

            OnClickNext.Dispatch(this, null);
        }
    }
}
