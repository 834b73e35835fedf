/*
 * Handles a pointer click on a character, using Unity's PointerEventData.
 */
using UnityEngine.EventSystems;

namespace Talvitec.Jas.Client.UI.BattleHud
{
    public interface ISelectCharacterClickHandler
    {
        void OnCharacterClick(PointerEventData eventData);
    }
}
