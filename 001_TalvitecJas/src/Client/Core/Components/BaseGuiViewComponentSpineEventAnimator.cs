/*
 * Plays a named Spine animation on a SkeletonGraphic each time a subclass routes an event to
 * HandleEvent, and can show the skeleton only while it plays. When visibility is controlled, init
 * hides the skeleton. Each event restarts the animation once on track 0; if auto-hide is set, it
 * also attaches HideSkeleton to that track's Complete event. Uninit empties track 0 and detaches
 * the handler from the last track.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Extensions;
using Talvitec.Jas.Client.UI.GuiSystem;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class BaseGuiViewComponentSpineEventAnimator<TEvent> : GuiViewComponentBase<TEvent> where TEvent : ModelComponentBase, new()
    {
        [SerializeField] private SkeletonGraphic skeletonGraphic;
        [SerializeField, SpineAnimation(dataField = nameof(skeletonGraphic))] private string animationName;
        [SerializeField] private bool controlSkeletonVisibility = false;
        [SerializeField] private bool autoHideObjectAfterAnimationFinish = false;

        private TrackEntry _animationTrack = null;

        protected override void CustomInit()
        {
            base.CustomInit();
            if (controlSkeletonVisibility)
                skeletonGraphic.gameObject.SetActive(false);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Clears track 0, then sets an empty animation with zero mix duration, so no pose
            // lingers after teardown.
            skeletonGraphic.AnimationState.ClearTrack(0);
            skeletonGraphic.AnimationState.SetEmptyAnimation(0, 0);
            UnsubscribeFromAnimationTrack();
        }

        protected void HandleEvent(object sender, GameEventArgs args)
        {
            // Detaches the hide handler from the previous track first, so an earlier track
            // completing can't hide the skeleton during the restarted animation.
            UnsubscribeFromAnimationTrack();
            if (controlSkeletonVisibility)
                skeletonGraphic.gameObject.SetActive(true);
            // Plays on track 0 with looping off, so Complete fires at the end of a single
            // playthrough.
            _animationTrack = skeletonGraphic.RestartAnimation(animationName, 0, false);
            if (autoHideObjectAfterAnimationFinish)
                _animationTrack.Complete += HideSkeleton;
        }

        /// <summary>
        /// The stored track is kept after unsubscribing; removing the handler a second time has no
        /// effect.
        /// </summary>
        private void UnsubscribeFromAnimationTrack()
        {
            if (_animationTrack != null)
            {
                _animationTrack.Complete -= HideSkeleton;
            }
        }
        private void HideSkeleton(TrackEntry trackEntry)
        {
            skeletonGraphic.gameObject.SetActive(false);
        }
    }
}
