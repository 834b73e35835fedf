/*
 * Serialized references for the uGUI root: canvas scaler, mobile and PC reference resolutions,
 * input-blocker and fade-background images, plus read access to the base class's _orderSettings
 * draw-order list.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.GUI.System;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.GUI
{
    public class UguiGameObjectReferences : System.GUIGameObjectsReferences.BaseGUIGameObjectReference
    {
        [field:SerializeField] public CanvasScaler CanvasScaler { get; private set; }
        [field:Header("Resolution settings")]
        [field:SerializeField] public Vector2 MobileReferenceResolution { get; private set; }
        [field:SerializeField] public Vector2 PCReferenceResolution { get; private set; }

        public Image _inputBloker;
        public Image _fadeBackgorund;

        public List<System.GUIVisualiser.DrowOrderSettings> OrderSettings
        {
            get { return _orderSettings; }
        }
    }
}
