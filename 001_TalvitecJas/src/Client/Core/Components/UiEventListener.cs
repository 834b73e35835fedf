/*
 * MonoBehaviour that receives Unity EventSystem pointer callbacks for its GameObject and re-raises
 * each one as a plain C# event carrying the PointerEventData. Five interfaces are implemented:
 * down, up, enter, exit and click. The null-conditional invoke makes a callback with no
 * subscribers a no-op.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talvitec.Jas.Client.Core.Components
{
    public class UiEventListener : MonoBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IPointerEnterHandler,
        IPointerClickHandler ,
        IPointerExitHandler
    {
        public event Action<PointerEventData> OnPointerDownEvent;
        public event Action<PointerEventData> OnPointerEnterEvent;
        public event Action<PointerEventData> OnPointerExitEvent;
        public event Action<PointerEventData> OnPointerUpEvent;
        public event Action<PointerEventData> OnPointerClickEvent;
        
        public void OnPointerDown(PointerEventData eventData)
        {
            OnPointerDownEvent?.Invoke(eventData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            OnPointerEnterEvent?.Invoke(eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnPointerExitEvent?.Invoke(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            OnPointerUpEvent?.Invoke(eventData);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnPointerClickEvent?.Invoke(eventData);
        }
    }
}
