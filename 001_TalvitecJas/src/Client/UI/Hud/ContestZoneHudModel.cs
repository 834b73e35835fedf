/*
 * Drives a contest-zone HUD widget by turning property changes into animator commands and counter
 * texts. Gameplay code writes the public NotifierProperty fields, and the constructor subscribes a
 * handler to each one. The handlers forward values as animator floats or triggers through SetFloat
 * and SetTrigger, which all share one AnimateArgs with speed 1. Slider position never reaches the
 * animator directly: SliderPos starts a DOTween that moves a private smoothed copy, and changes to
 * that copy are what get sent. Term removes the public-property subscriptions and kills any
 * running tween.
 */
using System;
using DG.Tweening;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    internal class ContestZoneHudModel
    {
        /// <summary>
        /// Phases the widget can show. Each value except Initial maps to an animator trigger of the
        /// same name in lowercase in OnStateChanged.
        /// </summary>
        public enum ContestState
        {
            Initial,
            Activating,
            Contest,
            Win,
            Lose,
            Draw
        }

        /// <summary>
        /// Text component bound under the key "activatingText". Callers write the countdown text
        /// into it directly.
        /// </summary>
        public readonly ModelComponentText SecondsTillStart;

        /// <summary>
        /// Slider travel rate in slider units per second. Tween duration is distance divided by
        /// this rate, so a move from 0.5 to 0.8 takes 0.3 / 0.1 = 3 seconds.
        /// </summary>
        private const float SliderSpeed = 0.1f;
        
        private const float InitialSliderPos = 0.5f;
        
        public readonly NotifierProperty<int> FriendlyPlayerCount = new NotifierProperty<int>(-1);
        
        public readonly NotifierProperty<int> EnemyPlayerCount = new NotifierProperty<int>(-1);

        /// <summary>
        /// Target position written by gameplay. The animator only sees the tweened copy in
        /// _smoothlyMovingSliderPos, and both start at 0.5.
        /// </summary>
        public readonly NotifierProperty<float> SliderPos = new NotifierProperty<float>(InitialSliderPos);

        public readonly NotifierProperty<float> SliderSign = new NotifierProperty<float>(0f);

        public readonly NotifierProperty<float> SliderMoveDir = new NotifierProperty<float>(0f);

        public readonly NotifierProperty<ContestState> State = new NotifierProperty<ContestState> (ContestState.Initial);

        private readonly GuiModelComponentAnimator _animator;

        private readonly AnimateArgs _animateArgs = new AnimateArgs(new SpeedProvider(1f));

        private readonly ModelComponentText _leftCounter;
        
        private readonly ModelComponentText _rightCounter;

        /// <summary>
        /// Position actually pushed to the animator's "slider" float. Only the tween and
        /// ResetSlider write it.
        /// </summary>
        private readonly NotifierProperty<float> _smoothlyMovingSliderPos = new NotifierProperty<float>(InitialSliderPos);
        
        /// <summary>
        /// Tween currently moving _smoothlyMovingSliderPos. It is kept so that a new target or a
        /// reset can kill it before starting over.
        /// </summary>
        private Tweener _sliderPosTweener;

        public ContestZoneHudModel(ModelsComponentContainer viewModel)
        {
            SecondsTillStart = viewModel
                .RegistryComponent("activatingText", new ModelComponentText());

            _animator = viewModel.RegistryComponent("animator", new GuiModelComponentAnimator());
            _leftCounter = viewModel.RegistryComponent("leftCounter", new ModelComponentText());
            _rightCounter = viewModel.RegistryComponent("rightCounter", new ModelComponentText());

            // Wire each property to its handler. SliderPos and _smoothlyMovingSliderPos form a
            // chain: the target comes first and the tweened value second.
            State.OnValueChanged.AddSubscription(OnStateChanged);
            SliderPos.OnValueChanged.AddSubscription(OnSliderPosChanged);
            _smoothlyMovingSliderPos.OnValueChanged.AddSubscription(OnSliderPosChangedSmoothly);
            SliderSign.OnValueChanged.AddSubscription(OnSliderSignChanged);
            SliderMoveDir.OnValueChanged.AddSubscription(OnSliderMoveDirChanged);
            FriendlyPlayerCount.OnValueChanged.AddSubscription(OnFriendPlayerCountChanged);
            EnemyPlayerCount.OnValueChanged.AddSubscription(OnEnemyPlayerCountChanged);
            
            // Put the animator into its starting state only after _animator is registered, because
            // SetTrigger dispatches through it.
            SetTrigger("init");
        }

        public void Term()
        {
            State.OnValueChanged.RemoveSubscription(OnStateChanged);
            SliderPos.OnValueChanged.RemoveSubscription(OnSliderPosChanged);
            SliderSign.OnValueChanged.RemoveSubscription(OnSliderSignChanged);
            SliderMoveDir.OnValueChanged.RemoveSubscription(OnSliderMoveDirChanged);
            FriendlyPlayerCount.OnValueChanged.RemoveSubscription(OnFriendPlayerCountChanged);
            EnemyPlayerCount.OnValueChanged.RemoveSubscription(OnEnemyPlayerCountChanged);
            // Stop the slider tween so it no longer writes into this model after teardown.
            _sliderPosTweener?.Kill();
        }

        private void OnEnemyPlayerCountChanged(object sender, GenericEventArg<int> args)
        {
            _rightCounter.Text.Value = args.Value.ToString();
            // The flag is 0 only when the count is exactly 0 and 1 otherwise, so the initial -1
            // also yields 1. The trigger then fires after the text and flag are set.
            SetFloat("enemyCounterIsZero", args.Value == 0 ? 0 : 1);
            SetTrigger("enemyCounterChanged");
        }

        private void OnFriendPlayerCountChanged(object sender, GenericEventArg<int> args)
        {
            _leftCounter.Text.Value = args.Value.ToString();
            SetFloat("friendlyCounterIsZero", args.Value == 0 ? 0 : 1);
            SetTrigger("friendlyCounterChanged");
        }

        private void OnSliderMoveDirChanged(object sender, GenericEventArg<float> args)
        {
            SetFloat("sliderMoveDir", args.Value);
        }
        
        private void OnSliderSignChanged(object sender, GenericEventArg<float> args)
        {
            SetFloat("sliderSign", args.Value);
        }

        private void OnSliderPosChanged(object sender, GenericEventArg<float> args)
        {
            // Kill the old tween first so two tweens never write the smoothed value at once. The
            // new tween starts from wherever the old one left off.
            _sliderPosTweener?.Kill();
            // Duration scales with distance, which keeps the speed at SliderSpeed. A target equal
            // to the current smoothed value gives a zero duration.
            _sliderPosTweener = DOTween.To(_smoothlyMovingSliderPos.Get, _smoothlyMovingSliderPos.Set, args.Value,
                Mathf.Abs(_smoothlyMovingSliderPos.Value - args.Value) / SliderSpeed);
        }

        private void OnSliderPosChangedSmoothly(object sender, GenericEventArg<float> args)
        {
            SetFloat("slider", args.Value);
        }

        /// <summary>
        /// Snaps back to the centre with no tween, writing both the smoothed value and the animator
        /// float.
        /// </summary>
        private void ResetSlider()
        {
            _sliderPosTweener?.Kill();
            _smoothlyMovingSliderPos.Value = InitialSliderPos;
            SetFloat("slider", InitialSliderPos);
        }
        
        private void OnStateChanged(object sender, GenericEventArg<ContestState> args)
        {
            switch (args.Value)
            {
                case ContestState.Activating:
                    SetTrigger("activating");
                    break;
                case ContestState.Contest:
                    // A contest round starts from the centre, so the slider is reset before the
                    // contest trigger fires.
                    ResetSlider();
                    SetTrigger("contest");
                    break;
                case ContestState.Win:
                    SetTrigger("win");
                    break;
                case ContestState.Lose:
                    SetTrigger("lose");
                    break;
                case ContestState.Draw:
                    SetTrigger("draw");
                    break;
                // Initial, or any undefined enum value, lands here and throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The trigger is dispatched with the shared speed-1 args and a fresh AnimatorArgs for the
        /// name.
        /// </summary>
        private void SetTrigger(string trigger)
        {
            _animator.SetTrigger.Dispatch(_animator, 
                new GenericPairEventArgs<AnimateArgs, AnimatorArgs>(_animateArgs, new AnimatorArgs(trigger)));
        }

        private void SetFloat(string name, float value)
        {
            _animator.SetFloat.Dispatch(_animator, 
                new GenericPairEventArgs<AnimateArgs, AnimatorArgs<float>>(_animateArgs, new AnimatorArgs<float>(name, value)));
        }
    }
}
