/*
 * Minimap support: default spawn points for teams A and B, positioning UI markers from two
 * positions, and converting 2D or 3D map positions to Vector2.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public interface IMinimapManager 
    {
        Transform TeamADefaultSpawnPoint { get; }
        Transform TeamBDefaultSpawnPoint { get; }

        void SetMinimapUIMarkerPosition(Vector2 positionA, Vector2 positionB);
        Vector2 ConvertPosition(Vector2 mapPosition);
        Vector2 ConvertPosition(Vector3 mapPosition);
    }
}
