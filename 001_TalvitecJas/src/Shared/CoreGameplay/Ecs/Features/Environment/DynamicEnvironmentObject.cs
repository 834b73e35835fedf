/*
 * Scene-side view of a moving environment object whose position is driven by a time passed in, not
 * by the animator's own clock. Start disables the animator and records the clip playing on layer
 * 0. Move then seeks that state to the phase of the given time, evaluates one pose and returns the
 * resulting world position. Start must run before Move, because Move divides by the recorded
 * clip's length.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Talvitec.Jas.Shared.Hierarchy;
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment
{
    public class DynamicEnvironmentObject : ViewControllerBase, IDynamicEnvironment
    {
        /// <summary>
        /// Scratch list shared by all instances for clip queries, cleared before each use.
        /// </summary>
        private static readonly List<AnimatorClipInfo> Clips = new List<AnimatorClipInfo>();

        private AnimationClip _clip;
        private bool _isActive;
        
        public float timeScale = 1f;
        public bool active = true;

        public Animator animator;
        public Collider snapCollider;
        
        public override bool IsActive => _isActive;

        public Transform Transform => transform;

        public Collider SnapVolume => snapCollider;

        private void Start()
        {
            animator.enabled = false;
            _clip = GetAnimationClip();
        }

        public override void DestroyView()
        {
            UnityEngine.Debug.LogError("!!! UNEXPECTED DESTROY OF DYNAMIC OBJECT !!!");
            Destroy(this);
        }

        public override void SetActive(bool state)
        {
            _isActive = state;
        }
        
        public Vector3 Move(float objectTime)
        {
            AnimatorStateInfo current = animator.GetCurrentAnimatorStateInfo(0);
            
            // Example: an objectTime of 7 with a 3-second clip gives a normalizedTime of 2.33 and
            // a progress of 0.33, so time wraps around the loop.
            float normalizedTime = objectTime / _clip.length;
            float progress = normalizedTime - (int)normalizedTime;

            // Speed is set to 1 just long enough for Update(0f) to apply the sought pose. Setting
            // it back to 0 stops the animator from advancing on its own.
            animator.speed = 1f;
            animator.Play(current.shortNameHash, -1, progress);
            animator.Update(0f);
            animator.speed = 0f;

            return transform.position;
        }
        
        private AnimationClip GetAnimationClip ()
        {
            Clips.Clear();
            animator.GetCurrentAnimatorClipInfo(0, Clips);
            return Clips[0].clip;
        }
    }
}
