/*
 * Serializable pair of the camera's mutable model and its scene references, handed to the input
 * process and to each behaviour's Setup.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    [System.Serializable]
    public class CameraEnvironment
    {
        [SerializeField] private CameraModel model;
        [SerializeField] private CameraReferences references;

        public CameraModel Model => model;
        public CameraReferences References => references;
    }
}
