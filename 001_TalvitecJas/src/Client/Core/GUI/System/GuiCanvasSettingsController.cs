/*
 * Keeps the canvas scaler's reference resolution matched to the platform, choosing the mobile or
 * PC value from the scene references. In the editor it registers an endless process with an
 * aggregator, and that process rechecks the value on every step. In builds it sets the value once
 * during construction. Dispose uninitialises the aggregator that the process was registered with.
 */
using System;
using System.Collections;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.UI;
using Talvitec.Jas.Client.Utils;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.GUI.System
{
    public sealed class GuiCanvasSettingsController : IDisposable
    {
        private readonly IProcessAggregator _processAggregator;
        private readonly UguiGameObjectReferences _references;

        public GuiCanvasSettingsController(UguiGameObjectReferences references, IProcessAggregatorsFactory factory)
        {
            _references = references;
            _processAggregator = factory.Create();
            
            // The per-frame process is registered only in the editor. Outside it, the resolution is
            // set once here.
            if (Application.isEditor)
            {
                _processAggregator.RegisterIEnumerateProcessor(UpdateSettingsProcess());
            }
            else
            {
                UpdateCanvasSettings();
            }
        }

        public void Dispose()
        {
            _processAggregator.UnInit();
        }


        private void UpdateCanvasSettings()
        {
            var canvasScaler = _references.CanvasScaler;
            var resolution = PlatformHelper.IsMobilePlatform 
                ? _references.MobileReferenceResolution 
                : _references.PCReferenceResolution;
            
            // Writing only on change keeps the per-step editor loop from reassigning the scaler
            // every time.
            if (canvasScaler.referenceResolution != resolution)
            {
                canvasScaler.referenceResolution = resolution;
            }
        }


        private IEnumerator UpdateSettingsProcess()
        {
            // Never ends by itself; each yield of null hands control back to the aggregator until
            // its next step.
            for (;;)
            {
                UpdateCanvasSettings();
                yield return null;
            }
        }
    }
}
