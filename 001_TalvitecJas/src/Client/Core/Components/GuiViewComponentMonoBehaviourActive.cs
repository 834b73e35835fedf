/*
 * Maps the bool model value onto a MonoBehaviour's enabled flag through the bool base class's
 * SetValue hook: true enables the target and false disables it.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentMonoBehaviourActive : GuiViewComponentBoolBase
    {
        [SerializeField]
        private MonoBehaviour target;

        protected override void SetValue(bool value)
        {
            target.enabled = value;
        }
    }
}
