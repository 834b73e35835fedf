/*
 * View controller that destroys its whole GameObject on DestroyView and reports activity from the
 * object's own active flag, ignoring whether its parents are active.
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    using Shared.Hierarchy;
    using UnityEngine;

    public class UnityGenericViewController : ViewControllerBase
    {
        public override void DestroyView()
        {
            Object.Destroy(transform.gameObject);
        }

        public override void SetActive(bool state)
        {
            gameObject.SetActive(state);
        }

        public override bool IsActive => gameObject.activeSelf;
    }
}
