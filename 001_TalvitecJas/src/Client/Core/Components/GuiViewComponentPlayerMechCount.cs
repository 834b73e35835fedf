/*
 * Activates the first N mech widgets and deactivates the rest, with N read from the model's
 * current value; for example 2 with four widgets shows indices 0 and 1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentPlayerMechCount : GuiViewComponentIntBase
    {
        [SerializeField]
        private List<GameObject> mechWidgets;

        protected override void SetValue(int value)
        {
            for (var i = 0; i < mechWidgets.Count; i++)
            {
                mechWidgets[i].SetActive(i < Model.Value.Value);
            }
        }
    }
}
