/*
 * Plays tween transitions when a text model's value names a state. Each state config points at a
 * target object whose child tween behaviours are collected lazily. On each value change, the
 * running process is stopped, and every config whose name equals the new value adds its tweens to
 * a pooled animation record. One coroutine then steps all of these tweens each frame until every
 * tween reports it is over. Records come from a static pool shared by all instances, and they go
 * back to it when the animations finish or are stopped.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewStateChangerComponent : GuiViewComponentBase<ModelComponentText>
    {
        [SerializeField] private float defaultTransitionSpeed = 10f;
        [SerializeField] private List<ItemConfig> states;

        [System.Serializable]
        private class ItemConfig
        {
            public string stateName;
            public GameObject tweenTarget;

            private List<BaseTweenBehaviour> _targets;

            public List<BaseTweenBehaviour> Targets
            {
                get
                {
                    // The tweens are gathered once, on first access, including inactive children
                    // (the true argument), and then cached. Tweens added under the target later
                    // are not picked up. A null target yields an empty list.
                    if (_targets == null)
                    {
                        _targets = new List<BaseTweenBehaviour>();
                        if (tweenTarget != null)
                        {
                            _targets.AddRange(tweenTarget.GetComponentsInChildren<BaseTweenBehaviour>(true));
                        }
                    }

                    return _targets;
                }
            }
        }

        /// <summary>
        /// Holds the tweens of one matched state entry. Instances are reused through
        /// FreeAnimations.
        /// </summary>
        private class AnimationProcessData
        {
            public readonly List<BaseTweenBehaviour> TweenBehaviours = new List<BaseTweenBehaviour>();

            public void Reset()
            {
                TweenBehaviours.Clear();
            }
        }

        private readonly List<AnimationProcessData> _currentAnimations = new List<AnimationProcessData>();

        /// <summary>
        /// Because this list is static, the pool is shared by every instance of this component.
        /// </summary>
        private static readonly List<AnimationProcessData> FreeAnimations = new List<AnimationProcessData>();

        private ICoroutineProcessor _animationProcess;

        protected override void CustomInit()
        {
            base.CustomInit();

            // Resets any state left over from an earlier init before the first SetState.
            _animationProcess = null;
            _currentAnimations.Clear();

            Model.Text.OnValueChanged.AddSubscription(HandleChangeState);

            SetState(Model.Text.Value);
        }

        private void SetState(string newState)
        {
            // Stopping first returns the previous state's records to the pool, so tweens from two
            // states never run together.
            StopCurrentAnimations();

            bool needProcessInitialize = false;
            // Several configs may share a state name; each match adds its own record, and all of
            // them run in the same process. If nothing matches, no process starts and the view
            // stays where the last tweens left it.
            foreach (var item in states)
            {
                if (newState == item.stateName)
                {
                    var animation = GetAnimationProcess();
                    animation.TweenBehaviours.AddRange(item.Targets);
                    needProcessInitialize = true;
                    _currentAnimations.Add(animation);
                }
            }

            if (needProcessInitialize)
            {
                _animationProcess = ProcessAggregator.RegisterIEnumerateProcessor(AnimationProcess());
            }
        }

        private void HandleChangeState(object sender, GenericEventArg<string> args)
        {
            SetState(args.Value);
        }

        private static AnimationProcessData GetAnimationProcess()
        {
            AnimationProcessData animationProcessData;
            if (FreeAnimations.Count > 0)
            {
                // Taking from the end of the list makes the removal cheap.
                var lastItemIndex = FreeAnimations.Count - 1;
                var existed = FreeAnimations[lastItemIndex];
                FreeAnimations.RemoveAt(lastItemIndex);
                animationProcessData = existed;
            }
            else
            {
                animationProcessData = new AnimationProcessData();
            }

            animationProcessData.Reset();
            return animationProcessData;
        }

        private void StopCurrentAnimations()
        {
            if (_animationProcess != null)
            {
                _animationProcess.Stop();
                _animationProcess = null;
            }

            DisposeCurrentAnimations();
        }

        /// <summary>
        /// Each frame, every tween is advanced with defaultTransitionSpeed and the frame delta. The
        /// loop continues while any tween returns false. For example, with two tweens where one is
        /// over and one is not, hasAnimations is true and another frame follows. The check for a
        /// non-empty _currentAnimations ends the loop if the records were disposed in the meantime.
        /// </summary>
        private IEnumerator AnimationProcess()
        {
            bool hasAnimations;
            do
            {
                float deltaTime = ProcessAggregator.DeltaTime;
                hasAnimations = false;
                foreach (var animation in _currentAnimations)
                {
                    foreach (var tween in animation.TweenBehaviours)
                    {
                        bool isOver = tween.Tween(defaultTransitionSpeed, deltaTime);
                        hasAnimations |= !isOver;
                    }
                }

                yield return null;
            } while (hasAnimations && _currentAnimations.Count > 0);

            // Returns the records to the pool and clears the handle, so a later
            // StopCurrentAnimations does not try to stop a process that has already finished.
            DisposeCurrentAnimations();
            _animationProcess = null;
        }

        private void DisposeCurrentAnimations()
        {
            foreach (var animationProcessData in _currentAnimations)
            {
                // Records are reset as they return to the pool, so a pooled record holds no tween
                // references.
                FreeAnimations.Add(animationProcessData);
                animationProcessData.Reset();
            }

            _currentAnimations.Clear();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Stops any running coroutine and returns its records before the subscription is
            // removed.
            StopCurrentAnimations();
            Model.Text.OnValueChanged.RemoveSubscription(HandleChangeState);
        }
    }
}
