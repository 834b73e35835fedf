/*
 * Binds a layout group's child alignment to an observable anchor value. The model holds the
 * anchor, and the controller exposes it as a plain get/set property. The view applies the current
 * value on init and then again on every change notification until uninit.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.ExtendedTypes;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiModelComponentAncor : ModelComponentBase
    {
        public NotifierProperty<TextAnchor> Anchor { get; } = new NotifierProperty<TextAnchor>();
    }

    public class GuiControllerComponentAnchor : GuiControllerComponentBase<GuiModelComponentAncor>
    {
        public TextAnchor Ancor
        {
            get => Model.Anchor.Value;
            set => Model.Anchor.Value = value;
        }
    }

    public class GuiViewLayoutGroopAnchor : GuiViewComponentBase<GuiModelComponentAncor>
    {
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the old field name "_layoutGroup" when
        /// assets load.
        /// </summary>
        [SerializeField, FormerlySerializedAs("_layoutGroup")]
        private LayoutGroup layoutGroup;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Anchor.OnValueChanged.AddSubscription(HandleChange);
            // The alignment is set right away, so the layout matches the model before any change
            // is reported.
            layoutGroup.childAlignment = Model.Anchor.Value;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Anchor.OnValueChanged.RemoveSubscription(HandleChange);
        }

        private void HandleChange(object sender, GenericEventArg<TextAnchor> args)
        {
            layoutGroup.childAlignment = args.Value;
        }
    }
}
