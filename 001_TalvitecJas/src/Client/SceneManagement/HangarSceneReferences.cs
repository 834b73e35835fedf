/*
 * Scene component that exposes, through read-only properties, a virtual camera and a list of
 * character placements set in the Unity inspector.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

namespace Talvitec.Jas.Client.SceneManagement
{
    public class HangarSceneReferences : MonoBehaviour
    {
        [SerializeField]
        private CinemachineVirtualCamera virtualCamera;

        [SerializeField]
        private List<HangarCharacterPlacement> characterPlacements;
        public CinemachineVirtualCamera VirtualCamera => virtualCamera;
        public List<HangarCharacterPlacement> CharacterPlacements => characterPlacements;
    }

    /// <summary>
    /// The overview state indexes this list by slot Index and activates the entry's overviewCamera.
    /// </summary>
    [System.Serializable]
    public class HangarCharacterPlacement
    {
        public Transform pivot;
        public CinemachineVirtualCamera overviewCamera;
    }
}
