/*
 * Plays two independent feedback animations, one for hits and one for kills, driven by the model's
 * OnHit and OnKill events. Each event resets a progress value and sets a flag; Update then
 * advances progress by speed times delta time, clamped to 0..1, and samples the alpha and scale
 * curves until progress reaches 1, when the flag clears. Hits are throttled, so a hit restarts the
 * animation only once updateMaxFrequency seconds have passed since the last accepted hit.
 */
using System.Collections;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.Core.EventsSystem.Args;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components {
    public class GuiComponentHitVisualizer : GuiViewComponentBase<ModelComponentHitVisualizer> {
        [SerializeField] private AnimationCurve hitAlphaBehaviour;
        [SerializeField] private AnimationCurve hitScaleBehaviour;
        [SerializeField] private float hitSpeedChange;
        [SerializeField] private CanvasGroup hitCanvasGroup;
        [SerializeField] private RectTransform hitViewRoot;
        [SerializeField] private float updateMaxFrequency;
        [SerializeField] private AnimationCurve killAlphaBehaviour;
        [SerializeField] private AnimationCurve killScaleBehaviour;
        [SerializeField] private float killSpeedChange;
        [SerializeField] private CanvasGroup killCanvasGroup;
        [SerializeField] private RectTransform killViewRoot;

        private float _currentHitWidgetProgress;
        private float _currentKillWidgetProgress;
        private bool _needShowHitWidget;
        private bool _needShowKillWidget;
        /// <summary>
        /// Earliest Time.time at which a hit may restart the hit animation.
        /// </summary>
        private float _possibleVisualizeHitTime;

        private void Update() {
            if (_needShowHitWidget) {
                // Example: with hitSpeedChange 2 the animation lasts about half a second; at 60
                // fps each frame adds about 0.033.
                _currentHitWidgetProgress = Mathf.Clamp01(_currentHitWidgetProgress + (hitSpeedChange * Time.deltaTime));
                hitCanvasGroup.alpha = hitAlphaBehaviour.Evaluate(_currentHitWidgetProgress);
                hitViewRoot.localScale = Vector3.one * hitScaleBehaviour.Evaluate(_currentHitWidgetProgress);

                // Progress is clamped, so it reaches exactly 1 on the last frame; the curve values
                // at 1 stay applied after the flag clears.
                if (_currentHitWidgetProgress >= 1f) {
                    _currentHitWidgetProgress = 0f;
                    _needShowHitWidget = false;
                }
            }

            if (_needShowKillWidget) {
                _currentKillWidgetProgress = Mathf.Clamp01(_currentKillWidgetProgress + (killSpeedChange * Time.deltaTime));
                killCanvasGroup.alpha = killAlphaBehaviour.Evaluate(_currentKillWidgetProgress);
                killViewRoot.localScale = Vector3.one * killScaleBehaviour.Evaluate(_currentKillWidgetProgress);

                if (_currentKillWidgetProgress >= 1f) {
                    _currentKillWidgetProgress = 0f;
                    _needShowKillWidget = false;
                }
            }
        }

        private void HandleGiveDamage(object sender, GameEventArgs args) {
            // Example: updateMaxFrequency 0.2 and an accepted hit at time 5 blocks hits until
            // after 5.2; hits in between are dropped, not queued.
            if (Time.time > _possibleVisualizeHitTime) {
                _needShowHitWidget = true;
                _currentHitWidgetProgress = 0f;

                _possibleVisualizeHitTime = Time.time + updateMaxFrequency;
            }
        }

        private IEnumerator UpdateAttackDetectorCrosshair() {
            while (true) {
                if (_needShowHitWidget) {
                    _currentHitWidgetProgress = 0f;

                    while (true) {
                        _currentHitWidgetProgress = Mathf.Clamp01(_currentHitWidgetProgress + (hitSpeedChange * Time.deltaTime));
                        hitCanvasGroup.alpha = hitAlphaBehaviour.Evaluate(_currentHitWidgetProgress);
                        hitViewRoot.localScale = Vector3.one * hitScaleBehaviour.Evaluate(_currentHitWidgetProgress);

                        if (_currentHitWidgetProgress >= 1f)
                            break;

                        yield return null;
                    }

                    _needShowHitWidget = false;
                }

                yield return null;
            }
        }

        protected override void CustomInit() {
            base.CustomInit();

            // Both widgets start hidden; the curves take effect only once an event sets a flag.
            _needShowHitWidget = false;
            _needShowKillWidget = false;
            hitCanvasGroup.alpha = 0f;
            killCanvasGroup.alpha = 0f;

            Model.OnHit.AddSubscription(HandleGiveDamage);
            Model.OnKill.AddSubscription(HandleKill);
        }

        private void HandleKill(object sender, GameEventArgs args) {
            // A kill always restarts the kill animation from zero, with no throttle, unlike hits.
            _currentKillWidgetProgress = 0f;
            _needShowKillWidget = true;
            killCanvasGroup.alpha = 0f;
        }

        protected override void CustomUninit() {
            base.CustomUninit();

            Model.OnHit.RemoveSubscription(HandleGiveDamage);
            Model.OnKill.RemoveSubscription(HandleKill);

            // With both flags cleared, Update writes nothing more to the widgets after uninit.
            _needShowHitWidget = false;
            _needShowKillWidget = false;
            hitViewRoot.localPosition = Vector3.zero;
            hitCanvasGroup.alpha = 0f;
            killViewRoot.localPosition = Vector3.zero;
            killCanvasGroup.alpha = 0f;
        }
    }
}
