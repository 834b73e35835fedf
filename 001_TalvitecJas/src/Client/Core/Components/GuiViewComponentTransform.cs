/*
 * Publishes the serialized target transform into the model's Target property on init.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public sealed class GuiViewComponentTransform : GuiViewComponentBase<ModelComponentTransform>
    {
        [SerializeField] private Transform target;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Target.Value = target;
        }
    }
}
