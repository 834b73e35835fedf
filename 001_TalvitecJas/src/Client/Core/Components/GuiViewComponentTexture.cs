/*
 * Shows a texture model value in a RawImage. The image is set once on init and again on each
 * change, and the view unsubscribes on uninit.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentTexture : GuiViewComponentBase<ModelComponentTexture>
    {
        [FormerlySerializedAs("_image")]
        [UnityEngine.SerializeField]
        private RawImage image;

        private void HandleImageChanged(object sender, GenericEventArg<Texture> args)
        {
             // Reads the model's current texture rather than the event argument.
             image.texture = Model.Img.Value;
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Img.OnValueChanged.AddSubscription(HandleImageChanged);
            
            image.texture = Model.Img.Value;
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Img.OnValueChanged.RemoveSubscription(HandleImageChanged);
        }
    }
}
