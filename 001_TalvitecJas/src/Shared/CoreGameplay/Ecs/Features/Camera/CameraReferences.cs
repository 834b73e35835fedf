/*
 * Serializable bundle of the camera rig's transforms, from the horizontal and vertical pivots down
 * to the final root and the Unity camera, plus an optional watched entity and a
 * HierarchyController.
 */
using System;
using Talvitec.Meta.Engine.Core.Commons;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Serializable]
    public class CameraReferences
    {
        public Transform horizontal;

        public Transform vertical;

        public Transform calculatedLookAtPivot;

        public Transform moveRoot;
        public Transform horizontalDistance;

        public Transform finalCameraRoot;
        public UnityEngine.Camera camera;

        public Maybe<ClientEntity> watchEntity;

        public HierarchyController hierarchyController;
    }
}
