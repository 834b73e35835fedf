/*
 * Sets an Animator's playback speed to the float value the base class passes to SetValue.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentAnimatorSpeed : GuiViewComponentSetFloatBase
    {
        [SerializeField] private Animator animator;

        protected override void SetValue(float value)
        {
            animator.speed = value;
        }
    }
}
