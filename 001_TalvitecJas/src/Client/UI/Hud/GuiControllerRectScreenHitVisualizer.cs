/*
 * Shows on-screen hit indicators that fade over time. VisualizeHit adds or strengthens an entry in
 * the model's HitDict keyed by id. A coroutine counts each entry's timer down, then decays its
 * power and removes and pools entries that reach zero. The coroutine ends itself when HitDict is
 * empty and is restarted by the next new hit. CustomInit loads the config and registers the
 * faction flags, so SetFaction and VisualizeHit need init first.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.Aggregators;
using Talvitec.Jas.Client.Core.Components;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Shared.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.UI.Hud
{
    public class GuiControllerRectScreenHitVisualizer : GuiControllerComponentBase<ModelComponentHitInfo>
    {
        private readonly ModelsComponentContainer _componentContainer;
        private readonly IProcessAggregator _processAggregator;
        /// <summary>
        /// Ids to remove in the current frame. They are collected first because HitDict cannot
        /// change during enumeration, and the list is reused every frame.
        /// </summary>
        private readonly List<int> _cachedIdList = new List<int>();
        /// <summary>
        /// Pool of HitInfo objects returned by Process. GetHitInfo reuses them before allocating.
        /// </summary>
        private readonly List<HitInfo> _freeHitInfo = new List<HitInfo>();

        private ModelComponentBool _bastionActive;
        private RectScreenHitVisualizerConfig _config;
        private ModelComponentBool _hermitActive;
        private ModelComponentBool _imperialActive;
        private ICoroutineProcessor _processor;

        public GuiControllerRectScreenHitVisualizer(ModelsComponentContainer componentContainer, IProcessAggregator processAggregator)
        {
            _componentContainer = componentContainer;
            _processAggregator = processAggregator;
        }

        public void SetCamera(Camera camera)
        {
            Model.camera = camera;
        }

        /// <summary>
        /// Exactly one flag is true for Empyreal, Hermit or Bastion. Any other faction sets all
        /// three to false.
        /// </summary>
        public void SetFaction(FactionType faction)
        {
            _imperialActive.Value.Value = faction == FactionType.Empyreal;
            _hermitActive.Value.Value = faction == FactionType.Hermit;
            _bastionActive.Value.Value = faction == FactionType.Bastion;
        }

        public void VisualizeHit(int id, uint damage, Vector3 sourceHitPosition)
        {
            // Power scales with damage, so damage equal to damageToFullPower adds a full unit of
            // power.
            var power = damage / _config.damageToFullPower;
            if (Model.HitDict.TryGetValue(id, out var hit))
            {
                // Repeat hits on the same id add up and are capped at 1: 0.8 plus 0.5 stays at 1.
                // Each one also restarts the hold timer.
                hit.power = Mathf.Clamp01(hit.power + power);
                hit.timer = _config.damageSaveTimer;
            }
            else
            {
                hit = GetHitInfo();
                hit.power = power;
                // The source position is set only on the first hit for an id. Later hits keep it.
                hit.sourcePosition = sourceHitPosition;
                hit.timer = _config.damageSaveTimer;
                Model.HitDict.Add(id, hit);
                // Only a new entry can restart the coroutine. Repeat hits only occur while it is
                // already running.
                TryStartProcess();
            }
        }

        private HitInfo GetHitInfo()
        {
            if (_freeHitInfo.Count > 0)
            {
                // Taking from the end makes removal from the list O(1).
                var lastIndex = _freeHitInfo.Count - 1;
                var hitInfo = _freeHitInfo[lastIndex];
                _freeHitInfo.RemoveAt(lastIndex);
                return hitInfo;
            }

            return new HitInfo();
        }

        private void DisposeHitInfo(HitInfo hitInfo)
        {
            _freeHitInfo.Add(hitInfo);
        }

        protected override void CustomInit()
        {
            base.CustomInit();
            _bastionActive = _componentContainer.RegistryComponent<ModelComponentBool>("bastionActive", new ModelComponentBool());
            _imperialActive = _componentContainer.RegistryComponent<ModelComponentBool>("imperialActive", new ModelComponentBool());
            _hermitActive = _componentContainer.RegistryComponent<ModelComponentBool>("hermitActive", new ModelComponentBool());
            var configHandle = ResourcesAggregator.GetAsset<RectScreenHitVisualizerConfig>("UI/Battle/CommonHud/RectScreenHitVisualizerConfig", "battleResourcesContext");
            _config = configHandle.Value;
            // Starts processing if HitDict already holds entries when init runs.
            TryStartProcess();
        }

        private void TryStartProcess()
        {
            // Guards against a second coroutine. _processor is non-null while one runs.
            if (_processor == null && Model.HitDict.Count > 0)
            {
                _processor = _processAggregator.RegisterIEnumerateProcessor(Process());
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Stopping the coroutine here skips its own clean-up, so _processor is cleared by
            // hand.
            if (_processor != null)
            {
                _processor.Stop();
                _processor = null;
            }
        }

        private IEnumerator Process()
        {
            while (Model.HitDict.Count > 0)
            {
                _cachedIdList.Clear();
                foreach (var rectScreenHitInfoKV in Model.HitDict)
                {
                    // Each entry first holds its power until its timer runs out, then decays. With
                    // powerDecreaseSpeed 2 and deltaTime 0.1, power 0.5 goes to 0.3, then 0.1,
                    // then 0, and is removed on that third frame.
                    if (rectScreenHitInfoKV.Value.timer > 0)
                    {
                        rectScreenHitInfoKV.Value.timer -= Time.deltaTime;
                    }
                    else
                    {
                        rectScreenHitInfoKV.Value.power -= _config.powerDecreaseSpeed * Time.deltaTime;
                        rectScreenHitInfoKV.Value.power = Mathf.Clamp01(rectScreenHitInfoKV.Value.power);
                        if (rectScreenHitInfoKV.Value.power <= 0)
                        {
                            _cachedIdList.Add(rectScreenHitInfoKV.Key);
                        }
                    }
                }

                // Removed entries go back to the pool for GetHitInfo to reuse.
                foreach (var key in _cachedIdList)
                {
                    var hitInfo = Model.HitDict[key];
                    DisposeHitInfo(hitInfo);
                    Model.HitDict.Remove(key);
                }

                yield return null;
            }

            // Clearing the reference lets the next new hit start a fresh coroutine through
            // TryStartProcess.
            _processor = null;
        }
    }
}
