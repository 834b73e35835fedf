/*
 * Shows or hides a target GameObject depending on whether the model's image is null. With
 * activeIfNull set, the target is active only while no image is assigned; otherwise it is active
 * only while one is. The state is applied on init and again on every image change until uninit
 * drops the subscription.
 */
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentActiveGameobjectIfImgNull : GuiViewComponentBase<ModelComponentImage>
    {
        [FormerlySerializedAs("_target")]
        [SerializeField] private GameObject target;
        [FormerlySerializedAs("_activeIfNull")]
        [SerializeField] private bool activeIfNull = true;

        protected override void CustomInit()
        {
            base.CustomInit();
            Model.Img.OnValueChanged.AddSubscription(HandleImageChanged);
            Up();
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Img.OnValueChanged.RemoveSubscription(HandleImageChanged);
        }

        private void Up()
        {
            bool nullableImg = Model.Img.Value == null;
            if (activeIfNull)
                target.SetActive(nullableImg);
            else
                target.SetActive(!nullableImg);
        }

        private void HandleImageChanged(object sender, GenericEventArg<Sprite> args)
        {
            Up();
        }
    }
}
