/*
 * Registers a RectTransform with the injected bus references under an id made from a prefix and
 * the model text, and removes it on uninit.
 */
using Talvitec.Jas.Client.Applications.Managers.BusReferences;
using Zenject;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentTabReference: GuiViewComponentBase<ModelComponentText>,INeedInjection
    {
        [Inject] private readonly IBusReferences _references;
        [SerializeField] private string referencePrefix = "reference_";
        
        [SerializeField] private RectTransform target;
        
        private string _id;
        
        protected override void CustomInit()
        {
            base.CustomInit();
            // With the default prefix and text "shop", the id is "reference_shop". The text is
            // read once here, so later text changes do not re-register.
            _id = referencePrefix + Model.Text.Value;
            _references.Registry(_id, target);
        }  

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // The id stored at init is reused, so the key removed always matches the key
            // registered.
            _references.UnRegistry(_id);
        }
    }
}
