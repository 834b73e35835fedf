// Stand-in for UnityEngine.Animator: the parameters (floats, ints, bools, triggers by name hash), layer weights and the
// current state per layer, advanced by the frame loop. The state machine's graph is art and is not rebuilt: states change
// only by Play/CrossFade, and StateMachineBehaviours added with AddBehaviour are told of each change.
using System.Collections.Generic;
using System.Text;
using UnityEngine.LowLevel;

namespace UnityEngine
{
    public class Animator : Behaviour, IEngineUpdate
    {
        private static readonly uint[] s_Crc = BuildCrc();
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private readonly List<string> m_Layers = new List<string> { "Base Layer" };
        private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private readonly Dictionary<int, AnimatorStateInfo> m_States = new Dictionary<int, AnimatorStateInfo>();
        private readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();

        public float speed { get; set; } = 1f;

        public Avatar avatar { get; set; }

        /// <summary>
        /// Always zero because no root motion is computed, unlike Unity, which reports the last
        /// frame's movement from animation.
        /// </summary>
        public Vector3 deltaPosition => Vector3.zero;

        public static int StringToHash(string name)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in Encoding.UTF8.GetBytes(name)) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        private static uint[] BuildCrc()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                var c = i;
                for (var k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        public float GetFloat(int id) => m_Floats.TryGetValue(id, out var v) ? v : 0f;

        public float GetFloat(string name) => GetFloat(StringToHash(name));

        public void SetFloat(int id, float value) => m_Floats[id] = value;

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

        /// <summary>
        /// dampTime and deltaTime are ignored and the value is set at once, while Unity moves it
        /// gradually toward value.
        /// </summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime) => m_Floats[id] = value;

        public int GetInteger(int id) => m_Ints.TryGetValue(id, out var v) ? v : 0;

        public int GetInteger(string name) => GetInteger(StringToHash(name));

        public void SetInteger(int id, int value) => m_Ints[id] = value;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);

        public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) && v;

        public bool GetBool(string name) => GetBool(StringToHash(name));

        public void SetBool(int id, bool value) => m_Bools[id] = value;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        /// <summary>
        /// Triggers share the bool table and stay set until ResetTrigger, since no transition
        /// consumes them as one does in Unity.
        /// </summary>
        public void SetTrigger(int id) => m_Bools[id] = true;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void ResetTrigger(int id) => m_Bools[id] = false;

        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));

        public int GetLayerIndex(string layerName) => m_Layers.IndexOf(layerName);

        public void SetLayerWeight(int layerIndex, float weight) => m_LayerWeights[layerIndex] = weight;

        /// <summary>
        /// True only for the layer's current state, unlike Unity, which asks whether the controller
        /// has such a state at all.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) => m_States.TryGetValue(layerIndex, out var s) && s.m_Name == stateID;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_States.TryGetValue(layerIndex, out var s) ? s : default;

        public void GetCurrentAnimatorClipInfo(int layerIndex, List<AnimatorClipInfo> clips) => clips.Clear();

        /// <summary>
        /// Always empty in this stub; Unity lists the clips playing in the layer's current state.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];

        /// <summary>Attaches a state machine script (the controller asset holds them in Unity).</summary>
        public void AddBehaviour(StateMachineBehaviour behaviour) => m_Behaviours.Add(behaviour);

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
            => Play(StringToHash(stateName), layer, normalizedTime);

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var index = layer < 0 ? 0 : layer;
            if (m_States.TryGetValue(index, out var old))
                foreach (var b in m_Behaviours.ToArray()) b.OnStateExit(this, old, index);
            var state = new AnimatorStateInfo { m_Name = stateNameHash, m_Speed = 1f, m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
            m_States[index] = state;
            foreach (var b in m_Behaviours.ToArray()) b.OnStateEnter(this, state, index);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
            => Play(StringToHash(stateName), layer, normalizedTimeOffset);

        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f)
            => Play(stateHashName, layer, normalizedTimeOffset);

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
            => Play(StringToHash(stateName), layer, fixedTimeOffset);

        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
            => Play(stateHashName, layer, fixedTimeOffset);

        public void Update(float deltaTime)
        {
            foreach (var layer in new List<int>(m_States.Keys))
            {
                var s = m_States[layer];
                s.m_Time += deltaTime * speed * s.m_Speed;
                m_States[layer] = s;
            }
        }

        void IEngineUpdate.EngineUpdate(float deltaTime) => Update(deltaTime);
    }
}
