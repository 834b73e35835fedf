/*
 * Tween step that plays a named Spine animation on a SkeletonGraphic and reports completion on
 * each poll. The first call shows the graphic and starts the animation. The graphic hides itself
 * when the animation completes, and the next call after completion starts it again.
 */
using Talvitec.Jas.Client.Extensions;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class SpineAnimationTweenBehaviour : BaseTweenBehaviour
    {
        [SerializeField] private SkeletonGraphic skeletonGraphic;

        /// <summary>
        /// The SpineAnimation attribute lets the inspector pick the name from skeletonGraphic's
        /// data.
        /// </summary>
        [SpineAnimation(dataField = nameof(skeletonGraphic))] [SerializeField]
        private string animationName;

        private TrackEntry _animationTrack;

        public override bool Tween(float speed, float dt)
        {
            // A null track means no play is in progress.
            if (_animationTrack is null)
            {
                skeletonGraphic.gameObject.SetActive(true);
                _animationTrack = skeletonGraphic.RestartAnimation(animationName, 0, false);
                _animationTrack.Complete += HideGraphic;
            }

            bool finished = _animationTrack.IsComplete;
            if (finished)
                _animationTrack = null;
            return finished;
        }

        /// <summary>
        /// This hides the graphic once the animation has completed.
        /// </summary>
        private void HideGraphic(TrackEntry trackEntry)
        {
            skeletonGraphic.gameObject.SetActive(false);
            // Detaching here keeps one subscription per play, since Tween adds a new one each time
            // it starts the animation.
            trackEntry.Complete -= HideGraphic;
        }

        public override void ApplyImmediately()
        {
        }
    }
}
