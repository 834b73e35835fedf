/*
 * Unity view that switches layer 0 of an animator to a state given by hash, and reports whether
 * that layer is currently in a given state.
 */
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Animation
{
    public class AnimatorStateView : MonoBehaviour, IAnimatorStateView
    {
        [SerializeField] private Animator animator;

        private const float AllowedAnimationStartDelay = 0.2f;

        [SerializeField] private float animationTransitionDuration;

        private static readonly ILog Log = LogManager
            .CreateLog<AnimatorStateView>();

        public void SetState(int stateHash, float timeSinceStart)
        {
            // An unknown hash only logs a warning and leaves the animator untouched.
            if (!animator.HasState(0, stateHash))
            {
                Log.Warn($"Trying to switch to non-existing state hash {stateHash} animator {animator.gameObject.name}");
                return;
            }

            animator.CrossFadeInFixedTime(stateHash, animationTransitionDuration);
            // A start time above 0.2 s advances the animator by the whole value at once, so 0.5
            // jumps 0.5 s into the state while 0.15 starts it from the beginning.
            if (timeSinceStart > AllowedAnimationStartDelay)
            {
                animator.Update(timeSinceStart);
            }
        }

        public bool IsInState(int stateHash)
        {
            return animator.GetCurrentAnimatorStateInfo(0).shortNameHash == stateHash;
        }
    }
}
