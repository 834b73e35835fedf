/*
 * Publishes inspector-configured RectTransforms into the model's reference dictionary under their
 * keys at init and removes those keys at uninit, so other components reading the same model can
 * look them up by key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentReferences : GuiViewComponentBase<ModelComponentReferences>
    {
        [SerializeField]
        private List<Settings> references;
        
        protected override void CustomInit()
        {
            base.CustomInit();

            foreach (var pair in references)
            {
                Model.References.Add(pair.key, pair.target);
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            
            foreach (var pair in references)
            {
                // Removal is by key alone, so whatever transform is stored under that key at
                // uninit is removed.
                Model.References.Remove(pair.key);
            }
        }
        
        /// <summary>
        /// One inspector row pairing a lookup key with the transform published under it.
        /// </summary>
        [System.Serializable]
        private class Settings
        {
            public string key;
            public RectTransform target;
        }
    }
}
