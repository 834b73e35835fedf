/*
 * Shows a sprite model value in a UI Image and uses a fallback sprite when the value is null. If
 * hideIfNull is set, the image's GameObject is hidden while the value is null. The image is
 * updated at init and on every change.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentImg : GuiViewComponentBase<ModelComponentImage>
    {
        [FormerlySerializedAs("_image")] [SerializeField]
        private Image image;
        [FormerlySerializedAs("_spriteNullValue")] [SerializeField]
        private Sprite spriteNullValue;
        [FormerlySerializedAs("_hideIfNull")] [SerializeField]
        private bool hideIfNull;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Img.OnValueChanged.AddSubscription(HandleImageChanged);
            UpdateImage();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Img.OnValueChanged.RemoveSubscription(HandleImageChanged);
        }

        private void UpdateImage()
        {
            // With hideIfNull, the fallback is still assigned but hidden; once a sprite arrives,
            // the object is activated again.
            image.sprite = Model.Img.Value == null ? spriteNullValue : Model.Img.Value;
            if (hideIfNull)
            {
                image.gameObject.SetActive(Model.Img.Value != null);
            }
        }

        /// <summary>
        /// Ignores the event arguments and reads the model again, so it uses the same path as init.
        /// </summary>
        private void HandleImageChanged(object sender, GenericEventArg<Sprite> args)
        {
            UpdateImage();
        }
    }
}
