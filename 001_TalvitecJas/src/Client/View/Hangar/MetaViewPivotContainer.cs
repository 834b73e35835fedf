/*
 * Pairs an inspector-set string id with a pivot Transform, so TryGetIdentifierComponent can find
 * the pivot by its id.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class MetaViewPivotContainer : MonoBehaviour, IIdentifierEntity
    {
        [SerializeField] 
        private string id;
        [SerializeField] 
        private Transform pivot;

        public string ID => id;
        public Transform Pivot => pivot;
    }
}
