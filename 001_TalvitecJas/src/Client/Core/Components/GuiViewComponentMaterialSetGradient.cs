/*
 * Gives an Image its own copy of a gradient material and keeps the copy's two color properties
 * matched to the model's start and end colors. CustomInit builds the copy, writes both current
 * colors and then subscribes to color changes. CustomUninit unsubscribes and destroys the copy, so
 * it has to follow a matching CustomInit.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentMaterialSetGradient : GuiViewComponentBase<ModelComponentGradient>
    {
        [FormerlySerializedAs("_image")]
        [SerializeField]
        private Image image;
        [FormerlySerializedAs("_gradientMaterial")]
        [SerializeField]
        private Material gradientMaterial;
        [FormerlySerializedAs("_from")]
        [SerializeField]
        private string from = "_ColorFrom";
        [FormerlySerializedAs("_to")]
        [SerializeField]
        private string to = "_ColorTo";

        private Material _material;

        protected override void CustomInit()
        {
            base.CustomInit();
            // The Material constructor copies the asset, so color changes affect only this image
            // and not every user of gradientMaterial.
            _material = new Material(gradientMaterial);
            image.material = _material;
            // Current colors are written before subscribing, so the image is correct even if no
            // change event ever fires.
            _material.SetColor(from, Model.StartColor.Value);
            _material.SetColor(to, Model.EndColor.Value);
            Model.StartColor.OnValueChanged.AddSubscription(HandleStartChange);
            Model.EndColor.OnValueChanged.AddSubscription(HandleEndChange);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.StartColor.OnValueChanged.RemoveSubscription(HandleStartChange);
            Model.EndColor.OnValueChanged.RemoveSubscription(HandleEndChange);
            // The copy is created in CustomInit and owned by this component, so it is destroyed
            // here together with the subscriptions.
            Destroy(_material);
        }

        private void HandleEndChange(object sender, GenericEventArg<Color> args)
        {
            _material.SetColor(to, args.Value);
        }

        private void HandleStartChange(object sender, GenericEventArg<Color> args)
        {
            _material.SetColor(from, args.Value);
        }
    }
}
