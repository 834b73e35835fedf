// Stand-in for UnityEngine.RuntimeAnimatorController: an Animator's state machine asset (its states and clips).
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }
}
