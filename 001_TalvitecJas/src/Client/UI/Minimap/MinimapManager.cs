/*
 * Maps world positions to minimap UI coordinates with a per-axis linear transform calibrated from
 * two marker transforms on the scene's MinimapMarkerConfig, and passes through that config's two
 * team default spawn points. World x maps to UI x and world z to UI y; height is ignored.
 */
using Talvitec.Jas.Shared.Logging;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Minimap
{
    public class MinimapManager : IMinimapManager
    {
        private static readonly ILog Log = LogManager.CreateLog<MinimapManager>();
        
        private readonly MinimapMarkerConfig _minimapLevelConfig;
        private Vector2 _mult;
        private Vector2 _add;
        /// <summary>
        /// Limits the missing-marker error to one log per manager.
        /// </summary>
        private bool _isErrorShown = false;

        public MinimapManager()
        {
            _minimapLevelConfig = Object.FindObjectOfType<MinimapMarkerConfig>();
        }
        
        /// <summary>
        /// Until this call succeeds, _mult and _add keep their zero defaults and every converted
        /// position is the UI origin.
        /// </summary>
        public void SetMinimapUIMarkerPosition(Vector2 positionA, Vector2 positionB)
        {
            if (_minimapLevelConfig.MarkerA == null || _minimapLevelConfig.MarkerB == null)
            {
                if (!_isErrorShown)
                {
                    Log.Error("Current map doesn't have minimap synchronization marker. Please assign them in map");
                    _isErrorShown = true; 
                }
                return;
            }

            Vector2 uiDistance = positionB - positionA;
            Vector3 distA = _minimapLevelConfig.MarkerA.position;
            Vector3 mapDistance = _minimapLevelConfig.MarkerB.position - distA;

            // Example: markers at world x,z (0,0) and (100,200) with UI points (10,20) and
            // (210,420) give _mult (2,2) and _add (10,20), so world (50,100) converts to
            // (110,220).
            _mult = new Vector2(uiDistance.x / mapDistance.x, uiDistance.y/mapDistance.z);
            _add = new Vector2(positionA.x - _mult.x * distA.x, positionA.y - _mult.y * distA.z );
        }

        /// <summary>
        /// This overload treats its y as world z, matching the Vector3 overload.
        /// </summary>
        public Vector2 ConvertPosition(Vector2 mapPosition)
        {
            return new Vector2(_mult.x * mapPosition.x + _add.x, _mult.y * mapPosition.y + _add.y);
        }

        public Vector2 ConvertPosition(Vector3 mapPosition)
        {
            return new Vector2(_mult.x * mapPosition.x + _add.x, _mult.y * mapPosition.z + _add.y);
        }

        public Transform TeamADefaultSpawnPoint => _minimapLevelConfig.TeamADefaultSpawnPoint;
        public Transform TeamBDefaultSpawnPoint => _minimapLevelConfig.TeamBDefaultSpawnPoint;
    }
}
