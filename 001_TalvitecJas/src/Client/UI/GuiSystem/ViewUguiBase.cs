/*
 * Base uGUI view that parents a child GameObject under a pivot, resets its local transform, and
 * then registers it with the factory under Root.
 */
using JetBrains.Annotations;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.Core.GUI.System.BaseModel;
using Talvitec.Jas.Client.Core.GUI.System.BaseView;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.GuiSystem
{
    [PublicAPI]
    public class ViewUguiBase<TViewModel> : ViewGuiBase<TViewModel>
        where TViewModel : ViewModelGuiBase
    {
        public override void AddChild(GameObject target, GameObject pivot)
        {
            // The GameObject overload only passes the pivot's transform to the Transform overload.
            AddChild(target, pivot.transform);
        }

        public override void AddChild(GameObject target, Transform pivot)
        {
            // Passing false keeps the local values rather than the world pose. They are reset
            // right after, so the child sits exactly at the pivot wherever it came from.
            target.transform.SetParent(pivot, false);
            target.transform.localPosition = Vector3.zero;
            target.transform.localRotation = Quaternion.identity;
            target.transform.localScale = Vector3.one;

            _guiFactory.AddInnerView(Root, target);
        }
    }
}
