// Stand-in for Spine.Unity.SkeletonGraphic: a Spine skeleton drawn in the UI; its animation state advances every frame.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        private AnimationState _animationState;

        public AnimationState AnimationState => _animationState ??= new AnimationState();

        protected virtual void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
