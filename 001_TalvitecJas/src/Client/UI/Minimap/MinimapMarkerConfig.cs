/*
 * Scene component holding the transforms MinimapManager reads: two calibration markers for the
 * world-to-minimap mapping and each team's default spawn point.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapMarkerConfig : MonoBehaviour
    {
        [SerializeField] private Transform markerA;
        [SerializeField] private Transform markerB;
        
        [SerializeField] private Transform teamADefaultSpawnPoint;
        [SerializeField] private Transform teamBDefaultSpawnPoint;
        
        public Transform MarkerA => markerA;
        public Transform MarkerB => markerB;
        public Transform TeamADefaultSpawnPoint => teamADefaultSpawnPoint;
        public Transform TeamBDefaultSpawnPoint => teamBDefaultSpawnPoint;
    }
}
