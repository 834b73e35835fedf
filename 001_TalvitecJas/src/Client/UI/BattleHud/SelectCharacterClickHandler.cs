/*
 * Forwards pointer clicks on this object to an ISelectCharacterClickHandler component on the
 * assigned handler object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talvitec.Jas.Client.UI.BattleHud
{
    public class SelectCharacterClickHandler : MonoBehaviour, IPointerClickHandler
    {
        public GameObject handler;

        public void OnPointerClick(PointerEventData eventData)
        {
            // With no handler assigned, the click is ignored.
            if (handler == null)
                return;
            
            handler.GetComponent<ISelectCharacterClickHandler>()?.OnCharacterClick(eventData);
        }
    }
}
