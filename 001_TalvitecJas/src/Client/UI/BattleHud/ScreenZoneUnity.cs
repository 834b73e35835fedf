/*
 * Answers whether a screen point lies inside any rect configured for an aim zone. The serialized
 * zone list is turned into a dictionary on the first IsInZone call and reused after that.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Aiming;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.BattleHud
{
    public class ScreenZoneUnity : MonoBehaviour, IAimZoneResolver
    {
        [System.Serializable]
        class ZoneConfig
        {
            public AimZone zone;
            public List<RectTransform> rects;
        }

        [SerializeField] private List<ZoneConfig> zones = null;
        private Dictionary<AimZone, List<RectTransform>> _screenZones;

        public bool IsInZone(AimZone zoneId, Vector2 screenPosition)
        {
            InitScreenZonesCache();
            
            // A zone with no config entry reports false for every point.
            if (!_screenZones.TryGetValue(zoneId, out List<RectTransform> rects))
                return false;
            
            for (int i = 0; i < rects.Count; i++)
            {
                // Each rect is tested with no camera argument, and a hit in any one rect is
                // enough.
                if (RectTransformUtility.RectangleContainsScreenPoint(rects[i], screenPosition))
                    return true;
            }

            return false;
        }

        private void InitScreenZonesCache()
        {
            if (_screenZones != null)
                return;

            Dictionary<AimZone, List<RectTransform>> cache = new Dictionary<AimZone, List<RectTransform>>();
            foreach (ZoneConfig zoneConfig in zones)
            {
                // Add throws on a duplicate zone before the cache is assigned, so it stays null
                // and every later call rebuilds it and throws again.
                cache.Add(zoneConfig.zone, zoneConfig.rects);
            }

            _screenZones = cache;
        }
    }
}
