/*
 * Extension that fetches the Unity camera behind the client's unique camera component; it returns
 * false with a null out value when the component is missing or holds a null ICamera.
 */
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    public static class CameraComponentHelper
    {
        public static bool GetCamera(this ClientContext clientContext, out UnityEngine.Camera camera)
        {
            camera = null;
            if (!clientContext.hasCamera || clientContext.camera.Camera == null)
            {
                return false;
            }

            camera = clientContext.camera.Camera.Camera;
            return true;
        }
    }
}
