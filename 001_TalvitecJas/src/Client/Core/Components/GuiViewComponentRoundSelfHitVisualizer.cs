/*
 * Shows on-screen indicators for incoming damage. Each damage id gets a widget around the pivot,
 * and the widget points from the damaged position toward the dealer, relative to the camera's
 * horizontal facing. HandleReceiveDamage, subscribed in CustomInit, creates or refreshes an entry
 * in _attackProcesses and restarts its countdown. It takes a hidden widget from _freeAttackWidgets
 * before asking the factory for a new one. The VisualizeAttackProcess coroutine, registered at
 * init, runs each frame: it counts timers down, sets alpha and placement, and after the loop hands
 * expired widgets back to the free list and disposes their pooled ProcessInfo. CustomUninit
 * removes every factory-created widget and unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem;
using Talvitec.Jas.Client.Core.ObjectsPoolingSystem.DefaultImplementation.GenericPool;
using Talvitec.Jas.Client.UI.GuiSystem;
using static Talvitec.Jas.Client.UI.GuiMap;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentRoundSelfHitVisualizer : GuiViewComponentBase<ModelComponentAttackVisualizer>
    {
        /// <summary>
        /// Seconds an indicator stays after the latest hit for its id. It is also the divisor that
        /// turns the remaining timer into alpha progress.
        /// </summary>
        [SerializeField] private float timeAttackVisualize = 0.3f;
        /// <summary>
        /// Radius, in the pivot's local units, at which widgets sit around its center.
        /// </summary>
        [SerializeField] private float distanceAtCenterAttackWidgets = 100f;
        /// <summary>
        /// Maps progress to alpha, where 0 means just hit and 1 means about to expire. With this
        /// default linear curve a fresh indicator starts transparent and becomes opaque as it
        /// expires.
        /// </summary>
        [SerializeField] private AnimationCurve curveAttackAlpha = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        /// <summary>
        /// DOTween punch settings, used on a hit only when no punch is already running on that
        /// widget.
        /// </summary>
        [SerializeField] private Vector3 punchScale = Vector3.one;
        [SerializeField] private float punchDuration = 0.3f;
        [SerializeField] private int punchVibrato = 10;
        [SerializeField] private float punchElasticy = 1f;

        [SerializeField] private ViewFactoryForComponents factory;
        [SerializeField] private RectTransform pivot;

        /// <summary>
        /// Live indicators keyed by damage id. A repeated hit with the same id refreshes its entry
        /// instead of adding another.
        /// </summary>
        private readonly Dictionary<int, ProcessInfo> _attackProcesses = new Dictionary<int, ProcessInfo>();
        /// <summary>
        /// Reused every frame to collect expired ids, because the dictionary cannot be changed
        /// while it is being enumerated.
        /// </summary>
        private readonly List<int> _cachedIdList = new List<int>();
        /// <summary>
        /// Hidden widgets waiting for reuse, taken from the end of the list like a stack.
        /// </summary>
        private readonly List<GuiViewIncomingDirectionDamageWidget> _freeAttackWidgets = new List<GuiViewIncomingDirectionDamageWidget>();

        private readonly GenericPool<ProcessInfo> _pool = new GenericPool<ProcessInfo>();
        /// <summary>
        /// Every widget created through the factory, whether active or free, so uninit can remove
        /// them all.
        /// </summary>
        private readonly List<MonoBehaviour> _createdWidgets = new List<MonoBehaviour>();

        protected override void CustomInit()
        {
            base.CustomInit();

            // Starts from empty collections so a re-init carries no ids or widgets over from an
            // earlier session.
            Clear();

            _pool.Init(new PoolSettings());
            Model.OnReceiveDamage += HandleReceiveDamage;

            ProcessAggregator.RegisterIEnumerateProcessor(VisualizeAttackProcess());
        }

        private void Clear()
        {
            _attackProcesses.Clear();
            _cachedIdList.Clear();
            _freeAttackWidgets.Clear();
            _createdWidgets.Clear();
        }

        private void HandleReceiveDamage(int id, Vector3 dealerPosition, Vector3 targetPosition)
        {
            // First hit for this id: take a pooled info and attach a widget to it.
            if (!_attackProcesses.TryGetValue(id, out var info))
            {
                info = _pool.GetItem();

                // Reuses the most recently freed widget. Removing the last element avoids shifting
                // the list.
                if (_freeAttackWidgets.Count > 0)
                {
                    var lastIndex = _freeAttackWidgets.Count - 1;
                    info.widget = _freeAttackWidgets[lastIndex];
                    _freeAttackWidgets.RemoveAt(lastIndex);
                }
                else
                {
                    info.widget =
                        factory.CreateInnerUnmanagedView<GuiViewIncomingDirectionDamageWidget>(
                            Widgets.WidgetAttack, pivot);
                    _createdWidgets.Add(info.widget);
                }

                info.widget.gameObject.SetActive(true);
                _attackProcesses.Add(id, info);
            }

            // Every hit, new or repeated, restarts the full display time and stores the latest
            // positions. Sustained damage from one id therefore keeps its indicator visible and
            // aimed at the current dealer.
            info.timer = timeAttackVisualize;
            info.positionDealer = dealerPosition;
            info.positionTarget = targetPosition;

            // Starts a punch only when none is running, so rapid hits don't stack tweens on one
            // transform. A finished or killed tween counts as none.
            if (info.punchTween == null || !info.punchTween.active || !info.punchTween.IsPlaying())
            {
                info.punchTween = info.widget.transform.DOPunchScale(punchScale, punchDuration, punchVibrato, punchElasticy);
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            // Removes all created widgets, including the hidden ones in the free list.
            foreach (var widget in _createdWidgets)
            {
                factory.RemoveInnerUnmanagedView(widget);
            }

            Model.OnReceiveDamage -= HandleReceiveDamage;
            _pool.Uninit();
            Clear();
        }

        private IEnumerator VisualizeAttackProcess()
        {
            // Aliases the shared list so no list is allocated per frame.
            var removedIds = _cachedIdList;
            while (true)
            {
                // Yields first, so the first update happens one frame after registration.
                yield return null;
                removedIds.Clear();

                var cameraDirection = GetCameraDirection();
                foreach (var keyValuePair in _attackProcesses)
                {
                    // ProcessInfo is a class, so decrementing its timer through the dictionary
                    // value persists.
                    keyValuePair.Value.timer -= Time.deltaTime;

                    if (keyValuePair.Value.timer < 0)
                    {
                        removedIds.Add(keyValuePair.Key);
                        continue;
                    }

                    // Example: timeAttackVisualize 0.3 and timer 0.15 give progress 0.5, and the
                    // curve is sampled at 0.5.
                    var alphaProgress = 1f - Mathf.Clamp01(keyValuePair.Value.timer / timeAttackVisualize);
                    keyValuePair.Value.widget.widget.alpha = curveAttackAlpha.Evaluate(alphaProgress);

                    // The direction is flattened to the horizontal plane so height differences
                    // don't change the angle.
                    var directionFromDamageToDealer =
                        keyValuePair.Value.positionDealer - keyValuePair.Value.positionTarget;
                    directionFromDamageToDealer.Set(directionFromDamageToDealer.x, 0, directionFromDamageToDealer.z);
                    // Signed angle around world up, from the flattened camera forward to the
                    // dealer direction: 0 means the dealer is ahead, positive means to the right
                    // seen from above.
                    var angle = Vector3.SignedAngle(cameraDirection, directionFromDamageToDealer,
                        Vector3.up);

                    var sin = Mathf.Sin(angle * Mathf.Deg2Rad);
                    var cos = Mathf.Cos(angle * Mathf.Deg2Rad);

                    // (sin, cos) puts angle 0 at the top of the pivot and 90 at the right. A
                    // dealer directly behind gives 180, which lands at (0, -1), the bottom.
                    var dirToWidget = new Vector3(sin, cos, 0f);

                    var widgetTransform = keyValuePair.Value.widget.transform;
                    widgetTransform.localPosition = distanceAtCenterAttackWidgets * dirToWidget;
                    // Rotating by the negative angle turns the widget clockwise on screen, so its
                    // up axis points outward from the center.
                    widgetTransform.localEulerAngles = new Vector3(0, 0, -angle);
                }

                // Expired entries are removed only after the enumeration above has finished.
                foreach (var removedId in removedIds)
                {
                    var info = _attackProcesses[removedId];

                    _freeAttackWidgets.Add(info.widget);
                    info.widget.gameObject.SetActive(false);
                    _attackProcesses.Remove(removedId);
                    // Disposes the info only after its widget has been hidden and moved to the
                    // free list.
                    info.Dispose();
                }
            }
        }

        private Vector3 GetCameraDirection()
        {
            // Camera forward with its height dropped and then normalized, giving a unit direction
            // on the ground plane.
            var direction = Model.camera.transform.forward;
            var directionXZ = new Vector3(direction.x, 0, direction.z);
            directionXZ.Normalize();
            return directionXZ;
        }

        /// <summary>
        /// Per-id state taken from _pool and held in _attackProcesses until its timer runs out.
        /// </summary>
        private class ProcessInfo : GenericPoolable
        {
            public Vector3 positionDealer;
            public Vector3 positionTarget;
            public GuiViewIncomingDirectionDamageWidget widget;
            public float timer;
            public Tween punchTween;
        }
    }
}
