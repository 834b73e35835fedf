// Stand-in for UnityEngine.AnimatorClipInfo: a clip an Animator layer plays, with its weight.
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }

        public float weight { get; internal set; }
    }
}
