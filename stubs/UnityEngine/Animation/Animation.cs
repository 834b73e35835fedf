// Stand-in for UnityEngine.Animation: the legacy animation player. Clips play, blend and stop as states whose time the
// frame loop advances (nothing is posed: the art is not rebuilt).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable, IEngineUpdate
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        public WrapMode wrapMode { get; set; }

        public bool isPlaying => m_States.Any(s => s.enabled);

        public AnimationState this[string name] => m_States.FirstOrDefault(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            m_States.Add(new AnimationState(clip, newName));
        }

        public void RemoveClip(string clipName) => m_States.RemoveAll(s => s.name == clipName);

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            var state = this[animation];
            if (state == null && clip != null && clip.name == animation)
            {
                AddClip(clip, animation);
                state = this[animation];
            }
            if (state == null) return false;
            foreach (var s in m_States)
                if (s != state && s.layer == state.layer) s.enabled = false;
            state.enabled = true;
            state.weight = 1f;
            state.time = 0f;
            return true;
        }

        public void Blend(string animation) => Blend(animation, 1f, 0.3f);

        /// <summary>
        /// Sets the weight at once and ignores fadeLength, unlike Unity, which fades toward
        /// targetWeight over that time.
        /// </summary>
        public void Blend(string animation, float targetWeight, float fadeLength = 0.3f)
        {
            var state = this[animation];
            if (state == null) return;
            state.enabled = true;
            state.weight = targetWeight;
        }

        /// <summary>
        /// There is no fade: this behaves as Play, stopping the other states on the same layer at
        /// once.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

        public bool IsPlaying(string name) => this[name]?.enabled ?? false;

        public void Stop()
        {
            foreach (var s in m_States)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Stop(string name)
        {
            var state = this[name];
            if (state == null) return;
            state.enabled = false;
            state.time = 0f;
        }

        /// <summary>
        /// Empty here; Unity applies the current states' poses when this is called.
        /// </summary>
        public void Sample() { }

        void IEngineUpdate.EngineUpdate(float deltaTime)
        {
            foreach (var s in m_States.ToArray()) s.Advance(deltaTime);
        }

        public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();
    }
}
