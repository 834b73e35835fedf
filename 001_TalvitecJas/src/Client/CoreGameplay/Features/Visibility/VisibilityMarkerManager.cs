/*
 * Creates visibility markers as children of this object from a prefab, and on removal destroys the
 * marker's game object; removal expects the marker to be a MonoBehaviour.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Views;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Features.Visibility
{
    public class VisibilityMarkerManager : MonoBehaviour
    {
        [SerializeField]private VisibilityMarkerUI markerPrefab;

        public IVisibilityMarkerUI CreateMarker()
        {
            return Instantiate(original: markerPrefab, parent: transform);
        }

        public void RemoveVisibilityMarker(IVisibilityMarkerUI marker)
        {
            Object.Destroy((marker as MonoBehaviour).gameObject);
        }
    }
}
