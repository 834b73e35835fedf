/*
 * Each Handle call moves this object to the point on the assigned SoundSpline that lies closest to
 * the camera. Handle always returns Continue, so this keeps happening for as long as the process
 * runs.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Environment;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Processes;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Sound.SoundEnvironment
{
    public class MoveCloseToCameraOnSoundSpline : LocalDynamicEnvironmentObject
    {
        [SerializeField]
        private SoundSpline soundSpline;

        private Transform _cameraTransform;
        private Transform _myTransform;

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);

            // The camera transform is cached once here. The spline itself must already be
            // initialized with at least two children before Handle first runs.
            _cameraTransform = contexts.client.camera.Camera.Camera.transform;
            _myTransform = transform;
        }

        public override ProcessState Handle(Contexts contexts, IEntity process, float deltaTime)
        {
            _myTransform.position = soundSpline.GetPointOnSpline(_cameraTransform.position);

            return ProcessState.Continue;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position, 1);
        }
    }
}
