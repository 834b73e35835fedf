/*
 * Base lifecycle for influences driven by AttributeContainer. Setup hands over the container and
 * references, and SetTime is called every frame before Execute. Execute runs CustomEnter once on
 * the first uncompleted call, then runs CustomExecute on that call and every later one until
 * Completed is set.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;

namespace Talvitec.Jas.Client.Features.Camera.Attributes
{
    public abstract class BaseInfluence : ICameraInfluence
    {
        private bool _firstFrame = true;

        public abstract string AttributeInfluence { get; }
        protected IAttributeContainer AttributeContainer { get; private set; }
        protected CameraReferences CameraReferences { get; private set; }
        protected bool RemoveProcess { get; private set; }
        protected float Time { get; private set; }
        protected float DeltaTime { get; private set; }
        /// <summary>
        /// Time since the first removal request: a request at Time 2.0 read at Time 2.5 gives 0.5.
        /// </summary>
        protected float TimeFromRemoveRequest => Time - TimeRemoveRequest;
        protected float TimeRemoveRequest { get; private set; }
        public bool Completed { get; set; }

        public void Setup(IAttributeContainer attributeContainer, CameraReferences cameraReferences)
        {
            AttributeContainer = attributeContainer;
            CameraReferences = cameraReferences;
        }

        public void Execute()
        {
            if (Completed)
            {
                return;
            }

            if (_firstFrame)
            {
                CustomEnter();
                _firstFrame = false;
            }

            CustomExecute();
        }

        public void SetTime(float time, float deltaTime)
        {
            Time = time;
            DeltaTime = deltaTime;
        }

        public void RemoveRequest()
        {
            // Only the first request counts, so repeated requests do not restart the exit timing.
            if (!RemoveProcess)
            {
                TimeRemoveRequest = Time;
                RemoveProcess = true;
            }
        }

        protected virtual void CustomExecute(){}
        protected virtual void CustomEnter(){}
    }
}
