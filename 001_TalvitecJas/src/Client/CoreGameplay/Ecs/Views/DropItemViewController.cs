/*
 * Drop item view that destroys or toggles its own GameObject and moves to the mount node's
 * position when mounted. Only the position is copied, not the rotation.
 */
using Talvitec.Jas.Shared.Hierarchy;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views
{
    public class DropItemViewController : ViewControllerBase, IHierarchyMountCallback
    {
        public override void DestroyView()
        {
            Destroy(gameObject);
        }

        public override void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }
        public override bool IsActive => gameObject.activeSelf;

        public void OnMounted(IHierarchyNode mountNode)
        {
            transform.position = mountNode.Transform.position;
        }
    }
}
