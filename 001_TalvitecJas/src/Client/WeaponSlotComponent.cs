/*
 * Configures a weapon slot that supplies an aiming range of four angular limits through
 * IWeaponMoveRestrictions. It is also a hierarchy node whose transform is the mount point and
 * whose id is the slot number as a string, and it raises OnHierarchyNodeRemoved when destroyed. In
 * the editor it draws the limits as lines from the mount point.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client
{
    public class WeaponSlotComponent : MonoBehaviour, IWeaponMoveRestrictions, IHierarchyNodeIdProvider, IHierarchyNode
    {
        public event HierarchyNodeRemovedEvent OnHierarchyNodeRemoved;

        public int number;
        public GameObject weapon;
        public Transform mountPoint;
        
        /// <summary>
        /// Limits are in degrees from the mount point's forward direction and are read through the
        /// matching properties below; the defaults give a range 40 degrees wide and 30 degrees
        /// tall.
        /// </summary>
        public float horizontalLeftDeviationDegrees = 20f;
        public float horizontalRightDeviationDegrees = 20f;
        public float verticalTopDeviationDegrees = 15f;
        public float verticalBottomDeviationDegrees = 15f;

        [Header("Activate weapon by Ability")]
        [Tooltip("0 - activate by fire button. 1, 2, 3 - activate by ability button")]
        public int abilitySlot;
        
        public HierarchyId Id => HierarchyId.ValueOf(number.ToString());
        
        public Transform Transform => mountPoint;
        
        public IReadOnlyCollection<HierarchyNodeTag> NodeTags => new[]
        {
            default(HierarchyNodeTag),
        };
        
        public float HorizontalLeftDeviationDegrees => horizontalLeftDeviationDegrees;
        
        public float HorizontalRightDeviationDegrees => horizontalRightDeviationDegrees;
        
        public float VerticalTopDeviationDegrees => verticalTopDeviationDegrees;
        
        public float VerticalBottomDeviationDegrees => verticalBottomDeviationDegrees;
        
        private void OnDestroy()
        {
            OnHierarchyNodeRemoved?.Invoke();
        }

        private void OnDrawGizmos()
        {
            // Skips drawing when no mount point is assigned, since every line starts from it.
            if (mountPoint == null)
            {
                return;
            }
            
            const float length = 2f;
            var position = mountPoint.position;
            var forward = mountPoint.forward * length;
            Gizmos.color = Color.red;
            Gizmos.DrawLine(position, position + (Quaternion.Euler(-verticalTopDeviationDegrees, 0, 0) * forward));
            Gizmos.DrawLine(position, position + (Quaternion.Euler(verticalBottomDeviationDegrees, 0, 0) * forward));
            Gizmos.DrawLine(position, position + (Quaternion.Euler(0, -horizontalLeftDeviationDegrees, 0) * forward));
            Gizmos.DrawLine(position, position + (Quaternion.Euler(0, horizontalRightDeviationDegrees, 0) * forward));
            Gizmos.color = Color.green;
            Gizmos.DrawLine(position, position + forward);
        }
    }
}
