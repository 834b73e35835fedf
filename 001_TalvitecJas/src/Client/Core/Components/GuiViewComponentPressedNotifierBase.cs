/*
 * Turns pointer presses on a GameObject into a bool model. At init an EventTrigger is added to
 * that object, setting the value to true on pointer down and to false on pointer up. Subclasses
 * only choose which object receives the trigger.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Talvitec.Jas.Client.Core.Components
{
    public abstract class GuiViewComponentPressedNotifierBase : GuiViewComponentBase<ModelComponentBool>
    {
        /// <summary>
        /// Keeps the created entries so CustomUninit can find them and clear their listeners.
        /// </summary>
        private readonly List<EventTrigger.Entry> _entries = new List<EventTrigger.Entry>();

        private EventTrigger _trigger;

        protected abstract GameObject ButtonObject { get; }

        protected override void CustomInit()
        {
            base.CustomInit();
            // AddComponent adds a new EventTrigger to ButtonObject each time CustomInit runs.
            _trigger = ButtonObject.AddComponent<EventTrigger>();
            
            var pointerDownEntry = new EventTrigger.Entry();
            _entries.Add(pointerDownEntry);
            
            pointerDownEntry.eventID = EventTriggerType.PointerDown;
            pointerDownEntry.callback.AddListener(e =>
            {
                Model.Value.Value = true;
            });
            // The entry only takes effect once it is added to the trigger's list; the same applies
            // to the pointer-up entry below.
            _trigger.triggers.Add(pointerDownEntry);

            var pointerUpEntry = new EventTrigger.Entry();
            _entries.Add(pointerUpEntry);
            
            pointerUpEntry.eventID = EventTriggerType.PointerUp;
            pointerUpEntry.callback.AddListener(e =>
            {
                Model.Value.Value = false;
            });
            _trigger.triggers.Add(pointerUpEntry);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            foreach (var callBack in _entries)
            {
                // Removing the listeners leaves the entries on the trigger but makes them inert,
                // so presses after uninit no longer write to the model.
                callBack.callback.RemoveAllListeners();
            }
            
            _entries.Clear();
        }
    }
}
