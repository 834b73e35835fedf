/*
 * View for a target dummy that takes part in visibility checks and gives a position for visibility
 * markers. The renderer is looked up during InitializeView, and AimPoint uses it when no explicit
 * aim point is set.
 */
using System.Collections.Generic;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility;
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class DummyViewController : ViewControllerBase, IVisibilityMemberView, IVisibilityMarkerPositionProvider
    {
        public Transform aimPoint;
        
        [SerializeField] private Transform mainVisibilityPivot;
        [SerializeField] private List<VisibilityPivot> visibilityPivots;

        private Renderer _renderer;
        
        /// <summary>
        /// Falls back in order: the assigned aim point, then the center of the renderer's bounds,
        /// then the object's own position.
        /// </summary>
        public Vector3 AimPoint
        {
            get
            {
                if (aimPoint != null)
                {
                    return aimPoint.transform.position;
                }
                
                if (_renderer != null)
                {
                    return _renderer.bounds.center;
                }

                return transform.position;
            }
        }

        public override void InitializeView(HierarchyLocator hierarchyLocator, Contexts contexts, ClientEntity entity)
        {
            base.InitializeView(hierarchyLocator, contexts, entity);
            // Looks only on this GameObject, not its children. The result may be null, and
            // AimPoint handles that case.
            _renderer = GetComponent<Renderer>();
        }

        public Transform Pivot => mainVisibilityPivot;
        public List<VisibilityPivot> Pivots => visibilityPivots;
        public Vector3 Center => transform.position;
    }
}
