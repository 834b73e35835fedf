/*
 * Exposes a weapon slot in a meta scene as a hierarchy node: the mount point is the node
 * transform, the slot number as a string is the node id, and destroying the object raises
 * OnHierarchyNodeRemoved for subscribers.
 */
using System.Collections.Generic;
using Cinemachine;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client
{
    public class MetaWeaponSlotComponent : MonoBehaviour, IHierarchyNode, IHierarchyNodeIdProvider
    {
        public event HierarchyNodeRemovedEvent OnHierarchyNodeRemoved;
        
        public CinemachineVirtualCamera overviewCamera;
        public Transform mountPoint;
        public int number;
        
        public Transform Transform => mountPoint;
        
        /// <summary>
        /// Builds a new one-element array holding the default tag on every read.
        /// </summary>
        public IReadOnlyCollection<HierarchyNodeTag> NodeTags => new[]
        {
            default(HierarchyNodeTag),
        };
        
        public HierarchyId Id => HierarchyId.ValueOf(number.ToString());
        
        private void OnDestroy()
        {
            OnHierarchyNodeRemoved?.Invoke();
        }
    }
}
