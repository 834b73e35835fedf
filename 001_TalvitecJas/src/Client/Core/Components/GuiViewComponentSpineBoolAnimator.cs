/*
 * Plays one of two Spine animations on a SkeletonGraphic when a bool model value is set, choosing
 * the "on" or the "off" animation. It can keep the skeleton hidden until the first value arrives
 * and hide it again when an animation completes. The last track entry is kept so its completion
 * handler can be detached before each new animation and on uninit.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Extensions;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
	public sealed class GuiViewComponentSpineBoolAnimator : GuiViewComponentBoolBase
	{
		[SerializeField] private SkeletonGraphic skeletonGraphic;
		[SerializeField, SpineAnimation(dataField = nameof(skeletonGraphic))]
		private string onAnimationName;
		[SerializeField, SpineAnimation(dataField = nameof(skeletonGraphic))]
		private string offAnimationName;
		[SerializeField] private bool controlSkeletonVisibility;
		[SerializeField] private bool autoHideObjectAfterAnimationFinish;
		[SerializeField] private bool isLoop;

		/// <summary>
		/// Track entry of the animation last started by SetValue, kept only so HideSkeleton can be
		/// unsubscribed from it.
		/// </summary>
		private TrackEntry _animationTrack;
		
		
		protected override void CustomInit()
		{
			base.CustomInit();

			if (controlSkeletonVisibility)
			{
				// Hidden on init so the skeleton stays invisible until SetValue first shows it.
				skeletonGraphic.gameObject.SetActive(false);
			}
		}

		protected override void CustomUninit()
		{
			base.CustomUninit();
			// Track 0 is cleared and set to an empty animation, since SetValue plays every
			// animation on track 0.
			skeletonGraphic.AnimationState.ClearTrack(0);
			skeletonGraphic.AnimationState.SetEmptyAnimation(0, 0.0f);
			UnsubscribeFromAnimationTrack();
		}

		protected override void SetValue(bool value)
		{
			// Detaches the previous track's completion handler first, so an older animation
			// finishing cannot hide the skeleton during the new one.
			UnsubscribeFromAnimationTrack();
			if (controlSkeletonVisibility)
			{
				skeletonGraphic.gameObject.SetActive(true);
			}
			
			
			string animationName = value ? onAnimationName : offAnimationName;
			_animationTrack =  skeletonGraphic.RestartAnimation(animationName, 0, isLoop);

			if (autoHideObjectAfterAnimationFinish)
			{
				_animationTrack.Complete += HideSkeleton;
			}
		}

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
