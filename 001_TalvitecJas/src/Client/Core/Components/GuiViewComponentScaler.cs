/*
 * Switches each configured target between two local scales according to the model's bool, with
 * optional inversion. The scale is applied once at init and again on every change of the value.
 */
using System;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.EventsSystem;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentScaler : GuiViewComponentBase<ModelComponentBool>
    {
        /// <summary>
        /// Per-target pair of scales. FormerlySerializedAs keeps values that were saved under the
        /// older field names.
        /// </summary>
        [Serializable]
        private class ScalerSettings
        {
            [FormerlySerializedAs("Target")] public GameObject target;
            [FormerlySerializedAs("Scale")] public Vector3 scale = Vector3.one;
            [FormerlySerializedAs("ScaleDefault")] public Vector3 scaleDefault = Vector3.one;
        }

        [FormerlySerializedAs("_targets")] [SerializeField]
        private List<ScalerSettings> targets;

        [FormerlySerializedAs("_invert")] [SerializeField]
        private bool invert;

        protected override void CustomInit()
        {
            base.CustomInit();
            UpdateScale();
            Model.Value.OnValueChanged.AddSubscription(HandleScaleChanged);
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            Model.Value.OnValueChanged.RemoveSubscription(HandleScaleChanged);
        }

        private void HandleScaleChanged(object sender, GenericEventArg<bool> args)
        {
            UpdateScale();
        }

        private void UpdateScale()
        {
            // Example: the model is true and invert is set, so enabled becomes false and every
            // target gets scaleDefault.
            var enabled = Model.Value.Value;

            if (invert)
                enabled = !enabled;
            
            foreach (var target in targets)
            {
                // Each entry needs an assigned GameObject, because its transform is read directly.
                target.target.transform.localScale = enabled ? target.scale : target.scaleDefault;
            }
        }
    }
}
