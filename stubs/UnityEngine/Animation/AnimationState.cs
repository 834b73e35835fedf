// Stand-in for UnityEngine.AnimationState: one clip's playback state in a legacy Animation.
namespace UnityEngine
{
    public sealed class AnimationState : TrackedReference
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        public AnimationClip clip { get; }

        public string name { get; set; }

        public bool enabled { get; set; }

        public float weight { get; set; }

        public WrapMode wrapMode { get; set; }

        public float time { get; set; }

        public float speed { get; set; } = 1f;

        public int layer { get; set; }

        public float length => clip != null ? clip.length : 0f;

        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }

        internal void Advance(float deltaTime)
        {
            if (!enabled) return;
            time += deltaTime * speed;
            if (time < length || length <= 0f) return;
            // PingPong restarts like Loop here, where Unity plays it backward. Default acts as
            // Once instead of taking the Animation's wrap mode.
            switch (wrapMode)
            {
                case WrapMode.Loop:
                case WrapMode.PingPong:
                    time = Mathf.Repeat(time, length);
                    break;
                case WrapMode.ClampForever:
                    time = length;
                    break;
                default:
                    time = 0f;
                    enabled = false;
                    break;
            }
        }
    }
}
