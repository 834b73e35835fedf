/*
 * Plays a ripple of rectangle waves each time the model's event fires. A coroutine spawns
 * waveCount views from the factory, one every waveDelay seconds, each larger than the one before.
 * It fades each wave over lifeTime using alphaBehaviour and then removes it. A new event stops the
 * running coroutine and starts another one, but waves already spawned stay in the lists and keep
 * fading under the new run. Uninit removes every live wave view, clears the lists and stops the
 * process.
 */
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using Talvitec.Jas.Client.Core.GUI.System;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewAnimationComponentRectWaveEvent : GuiViewComponentBase<ModelComponentEvent<GameEventArgs>>
    {
        [SerializeField] private int waveCount = 3;
        [SerializeField] private float waveDelay = 0.2f;
        [SerializeField] private float lifeTime = 1f;
        [SerializeField] private Vector2 nextWaveAdditionalSize = new Vector2(8, 8);
        [SerializeField] private AnimationCurve alphaBehaviour = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 0.0f);

        [SerializeField] private ViewFactoryForComponents factory;
        [SerializeField] private string viewName;
        [SerializeField] private RectTransform firstWaveSourceSizeAndPivot;
        
        private ICoroutineProcessor _animateProcess;
        private ViewDescription _viewDescription;
        
        private readonly List<GuiViewWave> _waveList = new List<GuiViewWave>();
        private readonly List<float> _waveTimerList = new List<float>();

        protected override void CustomInit()
        {
            base.CustomInit();
            Clear();
            _viewDescription = ViewDescription.Create(viewName);
            Model.OnEvent.AddSubscription(HandleReceiveEvent);
        }

        private void Clear()
        {
            _waveList.Clear();
            _waveTimerList.Clear();
        }

        private void StopProcess()
        {
            if (_animateProcess != null)
            {
                _animateProcess.Stop();
                _animateProcess = null;
            }
        }

        private void HandleReceiveEvent(object sender, GameEventArgs args)
        {
            StopProcess();
            _animateProcess = ProcessAggregator.RegisterIEnumerateProcessor(AnimateWaveProcess());
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            foreach (GuiViewWave view in _waveList)
            {
                factory.RemoveInnerUnmanagedView(view);
            }

            Clear();
            Model.OnEvent.RemoveSubscription(HandleReceiveEvent);
            StopProcess();
        }

        private System.Collections.IEnumerator AnimateWaveProcess()
        {
            int waveCounter = waveCount;
            // The timer starts at waveDelay, not zero, so the first wave appears only after one
            // delay has elapsed.
            float currentTimer = waveDelay;
            // Keeps running until all waves have spawned and every spawned wave has been removed.
            while (waveCounter > 0 || _waveList.Count > 0)
            {
                if (waveCounter > 0 && currentTimer <= 0)
                {
                    // i is the wave's index, 0 for the first. With the defaults, the third wave (i
                    // = 2) gets the source size plus 2 * (8, 8) = (16, 16).
                    int i = waveCount - waveCounter;
                    GuiViewWave view = factory.CreateInnerUnmanagedView<GuiViewWave>(_viewDescription, firstWaveSourceSizeAndPivot);
                    _waveList.Add(view);
                    _waveTimerList.Add(lifeTime);
                    // The wave starts invisible, but the loop below sets its alpha from the curve
                    // in this same frame, at t = 0.
                    view.canvasGroup.alpha = 0f;
                    view.target.sizeDelta = firstWaveSourceSizeAndPivot.sizeDelta + i * nextWaveAdditionalSize;
                    // Adds to the current non-positive timer instead of resetting it, so any
                    // overshoot carries into the next interval.
                    currentTimer += waveDelay;
                    waveCounter--;
                }
                else
                    currentTimer -= Time.deltaTime;
                
                for (int i = 0; i < _waveList.Count; i++)
                {
                    GuiViewWave uiElement = _waveList[i];
                    float timer = _waveTimerList[i];
                    if (timer > 0)
                    {
                        // t runs from 0 at spawn to 1 at end of life. With lifeTime 1 and 0.25
                        // left, t = 0.75, and the default linear curve gives alpha 0.25.
                        float t = 1 - Mathf.Clamp01(timer / lifeTime);
                        uiElement.canvasGroup.alpha = alphaBehaviour.Evaluate(t);
                        _waveTimerList[i] -= Time.deltaTime;
                    }
                    else
                    {
                        factory.RemoveInnerUnmanagedView(uiElement);
                        // Both lists are trimmed at the same index, which keeps each view aligned
                        // with its timer.
                        _waveTimerList.RemoveAt(i);
                        _waveList.RemoveAt(i);
                    }
                }
                yield return null;
            }

            // Clears the handle when the run ends on its own, so a later StopProcess has nothing
            // to stop.
            _animateProcess = null;
        }
    }
}
