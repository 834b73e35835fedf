/*
 * Batch of hit scans: completion state, hit reads by index, and release and released-checks keyed
 * by index plus version.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics {
    public interface IHitScanBatch {
        bool IsCompleted { get; }

        void GetHit(int index, ref RaycastHit hit);

        void Release(int index, int version);

        bool Complete();

        bool IsReleased(int index, int version);
    }
}
