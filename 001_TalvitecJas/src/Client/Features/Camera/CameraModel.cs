/*
 * Mutable camera state: this frame's look input, the watched entity and move pivot, and the
 * horizontal and vertical sensitivity.
 */
using UnityEngine;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Jas.Client.Features.Camera
{
    [System.Serializable]
    public class CameraModel
    {
        public Vector2 FrameInput;
        public Maybe<ClientEntity> WatchEntity;
        public Transform MovePivot;
        public float SensitivityHorizontal;
        public float SensitivityVertical;
    }
}
