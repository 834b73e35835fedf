/*
 * Copies the bool value passed to SetValue onto one GameObject's active state.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentGameobjectActive : GuiViewComponentBoolBase
    {
        [FormerlySerializedAs("_selectedGameObject")]
        [SerializeField]
        private GameObject selectedGameObject;

        protected override void SetValue(bool value)
        {
            selectedGameObject.SetActive(value);
        }
    }
}
