/*
 * Forwards clicks from a list of buttons to the model's event. Init adds HandleClick as a listener
 * on every button. A click is dispatched through the overridable DispatchEvent, unless no model is
 * set, in which case an error is logged and the click is dropped.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentClicked : GuiViewComponentBase<ModelComponentClicked>
    {
        [FormerlySerializedAs("_buttons")]
        [SerializeField]
        private List<Button> buttons;

        protected override void CustomInit()
        {
            base.CustomInit();
            foreach(var button in buttons)
            {
                button.onClick.AddListener(HandleClick);
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            foreach(var button in buttons)
            {
                // RemoveAllListeners also removes any listeners that other code added to these
                // buttons, not just HandleClick.
                button.onClick.RemoveAllListeners();
            }
        }

        private void HandleClick()
        {
            if(Model == null)
            {
                Debug.LogError($"{this}. ID: '{ID}' model is null. Maybe not inited");
                return;
            }
            DispatchEvent();
        }

        /// <summary>
        /// Subclasses can override this to send other arguments; the default sends empty args with
        /// this component as the sender.
        /// </summary>
        protected virtual void DispatchEvent()
        {
            Model.OnEvent.Dispatch(this, GameEventArgs.Empty);
        }
    }
}
