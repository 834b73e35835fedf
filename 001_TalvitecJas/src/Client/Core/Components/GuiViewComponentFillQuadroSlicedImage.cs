/*
 * Spreads a 0 to 1 progress value across a list of images, each filling over its own quarter of
 * the range, and updates them as the model's float changes.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentFillQuadroSlicedImage : GuiViewComponentBase<ModelComponentFloat>
    {
        [SerializeField]
        private System.Collections.Generic.List<Image> filledImages;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Value.OnValueChanged.AddSubscription(HandleChange);
            SetProgress(Model.Value.Value);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleChange);
        }
        
        private void HandleChange(object sender, GenericEventArg<float> args)
        {
            SetProgress(args.Value);
        }
        
        private void SetProgress(float progress)
        {
            for (var i = 0; i < filledImages.Count; i++)
            {
                // Image i covers progress from 0.25*i to 0.25*(i+1), and InverseLerp clamps, so
                // earlier quarters are full and later ones empty. For progress 0.6, images 0 and 1
                // fill to 1, image 2 fills to 0.4 and image 3 stays at 0.
                var lowBorder = (0.25f * i);
                var highBorder = (0.25f * (i + 1));
                filledImages[i].fillAmount = Mathf.InverseLerp(lowBorder, highBorder, progress);
            }
        }
    }
}
