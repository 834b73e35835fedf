/*
 * Scene component that exposes the Cinemachine virtual camera assigned in the inspector, read-only
 * to code.
 */
using Cinemachine;
using UnityEngine;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class MainScreenSceneReferences : MonoBehaviour
    {
        [SerializeField] private CinemachineVirtualCamera virtualCamera = default;
        
        public CinemachineVirtualCamera VirtualCamera => virtualCamera;
    }
}
