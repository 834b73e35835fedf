/*
 * Makes the entity a camera target, giving the camera system a pivot transform and the settings
 * for watching this character.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class CameraViewControllerPart : MonoBehaviour, IViewControllerPart, ICameraTargetView
    {
        [SerializeField] private Transform cameraPivot;
        [SerializeField] private WatchCharacterCameraSettings watchCameraSettings;
        
        public Transform CameraPivot => cameraPivot;

        public WatchCharacterCameraSettings WatchSettings => watchCameraSettings;

        public void EmbedToEntity(Contexts contexts, ClientEntity entity)
        {
            entity.AddCameraTarget(this);
        }

        public void DetachFromEntity(ClientEntity entity)
        {
            entity.RemoveCameraTarget();
        }
    }
}
