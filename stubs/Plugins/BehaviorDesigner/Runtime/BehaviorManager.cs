// Stand-in for Behavior Designer's BehaviorDesigner.Runtime.BehaviorManager: one per scene, created by the first enabled
// behavior; every frame it ticks the enabled behaviors, and Tick/RestartBehavior drive a behavior by hand.
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorManager : MonoBehaviour
    {
        public static BehaviorManager instance;

        private readonly List<Behavior> _enabled = new List<Behavior>();

        internal static BehaviorManager GetOrCreate()
        {
            if (instance == null)
            {
                instance = new GameObject("Behavior Manager").AddComponent<BehaviorManager>();
            }

            return instance;
        }

        internal void EnableBehavior(Behavior behavior)
        {
            if (_enabled.Contains(behavior))
            {
                return;
            }

            _enabled.Add(behavior);
            if (behavior.ExecutionStatus != TaskStatus.Running)
            {
                behavior.Restart();
            }
        }

        internal void DisableBehavior(Behavior behavior)
        {
            if (_enabled.Remove(behavior))
            {
                behavior.Stop();
            }
        }

        public void RestartBehavior(Behavior behavior)
        {
            behavior.Restart();
        }

        public void Tick(Behavior behavior)
        {
            behavior.TickTree();
        }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        /// <summary>
        /// Every enabled behavior is ticked each frame here; Behavior Designer's manager can
        /// instead tick at a set interval or only by hand through Tick, a choice this stub does not
        /// offer.
        /// </summary>
        private void Update()
        {
            foreach (Behavior behavior in _enabled.ToArray())
            {
                // A destroyed behavior compares equal to null and leaves the list.
                if (behavior == null)
                {
                    _enabled.Remove(behavior);
                    continue;
                }

                if (behavior.enabled)
                {
                    behavior.TickTree();
                }
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
