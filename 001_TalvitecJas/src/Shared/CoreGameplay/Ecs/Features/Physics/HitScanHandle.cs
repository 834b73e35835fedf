/*
 * Value handle to one result slot in a hit scan batch; it forwards each call to the batch together
 * with its index. The version captured at creation lets the batch tell a current handle from one
 * issued before the batch was recycled.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
    public readonly struct HitScanHandle
    {
        private readonly int _version;
        private readonly int _index;
        private readonly IHitScanBatch _batch;

        public HitScanHandle(int index, IHitScanBatch batch, int version)
        {
            _index = index;
            _batch = batch;
            _version = version;
        }
        
        public bool IsCompleted => _batch.IsCompleted;
        public bool IsReleased => _batch.IsReleased(_index, _version);

        public void GetHit(ref RaycastHit hit) => _batch.GetHit(_index, ref hit);
        public void Release() => _batch.Release(_index, _version);
        public bool Complete() => _batch.Complete();
    }
}
