// Stand-in for UnityEngine.AnimationClip: an animation's length and settings (its curves are art: not rebuilt).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }

        public WrapMode wrapMode { get; set; }

        public bool legacy { get; set; }

        public bool empty => length <= 0f;
    }
}
