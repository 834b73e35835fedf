/*
 * Effect view settings: a timer, check radius and distance, the maximum effect count, a direction
 * reset flag and a virtual parent transform.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.VisualEffects {
    public interface IVfxView {
        public float Timer { get; }
        public float CheckRadius { get; }
        public float CheckDistance { get; }
        public int MaxEffectsCount { get; }
        public bool IsResetDirection { get; }
        public Transform VirtualParent { get; }
    }
}
