/*
 * Drives a Unity Animator from the model's trigger, bool, float and int events. Each handler
 * stores the incoming AnimateArgs as the current args, marks them handled, optionally
 * fast-forwards the animator, sets the parameter, and marks the args done, all within one call.
 * With enableCustomUpdate on, the Animator is disabled and advanced manually each frame by the
 * aggregator's delta time multiplied by the current args' speed. A speed of 0 freezes it and 2
 * plays it at double speed.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentAnimator : GuiViewComponentBase<GuiModelComponentAnimator>
    {
        [FormerlySerializedAs("_animator")]
        [SerializeField] private Animator animator;
        [SerializeField] private bool enableCustomUpdate = true;
        [FormerlySerializedAs("forceEndAnimationOnBoolAndTrigger")]
        [SerializeField] private bool forceEndAnimationOnSetSomething = true;

        private AnimateArgs _animateArgs;

        protected override void CustomInit()
        {
            base.CustomInit();
            // The animator is enabled only when custom update is off, so Unity's own update and
            // the manual one never both advance it.
            animator.enabled = !enableCustomUpdate;
            if (enableCustomUpdate)
            {
                ProcessAggregator.RegisterIEnumerateProcessor(DoUpdate());
            }

            Model.SetTrigger.AddSubscription(HandleSetTrigger);
            Model.SetBool.AddSubscription(HandleSetBool);
            Model.SetFloat.AddSubscription(HandleSetFloat);
            Model.SetInt.AddSubscription(HandleSetInt);
        }

        private void HandleSetTrigger(object sender, GenericPairEventArgs<AnimateArgs, AnimatorArgs> args)
        {
            _animateArgs = args.Key;
            _animateArgs.Handle();
            // Handle has just cleared isDone on these same args, so with this flag on the
            // fast-forward runs before every parameter change.
            if (forceEndAnimationOnSetSomething)
                EndCurrentInstantly();
            animator.SetTrigger(args.Value.name);
            _animateArgs.Done();
        }
        
        private void HandleSetBool(object sender, GenericPairEventArgs<AnimateArgs, AnimatorArgs<bool>> args)
        {
            _animateArgs = args.Key;
            _animateArgs.Handle();
            if (forceEndAnimationOnSetSomething)
                EndCurrentInstantly();
            animator.SetBool(args.Value.name, args.Value.value);
            _animateArgs.Done();
        }
        
        private void HandleSetFloat(object sender, GenericPairEventArgs<AnimateArgs, AnimatorArgs<float>> args)
        {
            _animateArgs = args.Key;
            _animateArgs.Handle();
            if (forceEndAnimationOnSetSomething)
                EndCurrentInstantly();
            animator.SetFloat(args.Value.name, args.Value.value);
            _animateArgs.Done();
        }
        
        private void HandleSetInt(object sender, GenericPairEventArgs<AnimateArgs, AnimatorArgs<int>> args)
        {
            _animateArgs = args.Key;
            _animateArgs.Handle();
            if (forceEndAnimationOnSetSomething)
                EndCurrentInstantly();
            animator.SetInteger(args.Value.name, args.Value.value);
            _animateArgs.Done();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.SetTrigger.RemoveSubscription(HandleSetTrigger);
            Model.SetBool.RemoveSubscription(HandleSetBool);
            Model.SetFloat.RemoveSubscription(HandleSetFloat);
            Model.SetInt.RemoveSubscription(HandleSetInt);
        }

        private void EndCurrentInstantly()
        {
            if (_animateArgs?.isDone == false)
                AnimationEndInstantly();
        }

        private void AnimationEndInstantly()
        {
            // Each call advances the animator by int.MaxValue seconds converted to float. The
            // second call advances again from wherever the first left it, for example a state
            // entered through a transition.
            animator.Update(int.MaxValue);
            animator.Update(int.MaxValue);
        }

        private IEnumerator DoUpdate()
        {
            while (true)
            {
                // Yields before updating, so the first manual step happens one frame after init.
                yield return null;
                // Until an event arrives there are no args and so no speed, and the animator stays
                // frozen.
                if (_animateArgs != null)
                    animator.Update(ProcessAggregator.DeltaTime * _animateArgs.SpeedProvider.Speed);
            }
        }
    }
}
