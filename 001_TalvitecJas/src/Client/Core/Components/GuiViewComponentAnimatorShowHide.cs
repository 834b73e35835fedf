/*
 * Mirrors a bool model onto an Animator bool parameter, named "IsActive" unless it is changed in
 * the inspector. When SetValue runs is decided by the base class.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentAnimatorShowHide : GuiViewComponentBoolBase
    {
        [FormerlySerializedAs("_animator")]
        [SerializeField] private Animator animator;
        [FormerlySerializedAs("_paramName")]
        [SerializeField] private string paramName = "IsActive";
        

        protected override void SetValue(bool value)
        {
            animator.SetBool(paramName, value);
        }
    }
}
