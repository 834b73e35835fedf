/*
 * Every frame, keeps a CanvasScaler in step with the screen. Screens wider than the ratio match
 * height (1) and others match width (0). The reference resolution is picked by platform. Each
 * property is written only when it differs from the current value.
 */
using System;
using Talvitec.Jas.Client.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.GUI
{
    public class CanvasMatchUpdater : MonoBehaviour
    {
        [SerializeField]
        private CanvasScaler canvasScaler;

        [Header("Settings")]
        [SerializeField]
        private Vector2 mobileReferenceResolution = new Vector2(2560, 1080);

        [SerializeField]
        private Vector2 pcReferenceResolution = new Vector2(1920, 1080);

        [SerializeField]
        private float ratio = 1.78f;
        
        private void Update()
        {
            // At 2560x1080, 2.37 > 1.78 gives 1; at 1440x1080, 1.33 gives 0.
            var match = Screen.width * 1.0f / Screen.height > ratio ? 1 : 0;
            if (Math.Abs(canvasScaler.matchWidthOrHeight - match) > 0.01)
                canvasScaler.matchWidthOrHeight = match;

            var resolution = PlatformHelper.IsMobilePlatform ? mobileReferenceResolution : pcReferenceResolution;
            if (canvasScaler.referenceResolution != resolution)
                canvasScaler.referenceResolution = resolution;
        }
    }
}
