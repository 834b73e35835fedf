// Stand-in for Cinemachine.CinemachineCore: the events a brain raises as it updates and cuts between virtual cameras,
// and the pipeline stages an extension is called at.
using UnityEngine.Events;

namespace Cinemachine
{
    public sealed class CinemachineCore
    {
        public enum Stage
        {
            Body,
            Aim,
            Noise,
            Finalize
        }

        public class BrainEvent : UnityEvent<CinemachineBrain>
        {
        }

        public static BrainEvent CameraUpdatedEvent = new BrainEvent();

        public static BrainEvent CameraCutEvent = new BrainEvent();
    }
}
