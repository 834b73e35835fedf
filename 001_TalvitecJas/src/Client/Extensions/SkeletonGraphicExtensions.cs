/*
 * Restarts a Spine animation on a SkeletonGraphic track, or clears it to an empty animation when
 * no name is given.
 */
using Talvitec.Jas.Shared.Extensions;
using NaughtyAttributes;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Extensions
{
    public static class SkeletonGraphicExtensions
    {
        public static TrackEntry RestartAnimation(this SkeletonGraphic graphic, string animationName, int trackIndex = 0, bool isLoop = false)
        {
            // Clearing the track first makes the animation start from its beginning, even when the
            // same animation is already playing.
            graphic.AnimationState.ClearTrack(trackIndex);
            if (animationName.IsNullOrEmpty())
            {
                // A null or empty name sets an empty animation with a zero mix duration.
                return graphic.AnimationState.SetEmptyAnimation(trackIndex, 0f);
            }
            return graphic.AnimationState.SetAnimation(trackIndex, animationName, isLoop);
        }
    }
}
