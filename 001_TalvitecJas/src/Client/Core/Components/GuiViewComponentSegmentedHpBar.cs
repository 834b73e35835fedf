/*
 * Draws an HP bar split into equal segments laid across barsRect with gaps between them. It keeps
 * parallel image layers: fill, background, an optional deferred fill and an optional hit flash.
 * Each layer's source image is the first element of its list; PrepareSegments clones it as the
 * segment count grows and disables the extras when the count shrinks. SetProgress spreads the 0 to
 * 1 value across the segments. With visualizeHit on, a drop leaves the earlier value drawn on the
 * hit layer, and the AnimationProcess coroutine fades it out while also pulsing the deferred
 * layer's color. Model change events trigger re-layout and refills.
 */
using System.Collections;
using System.Collections.Generic;
using Talvitec.Jas.Client.Core.CoroutineSystem;
using Talvitec.Jas.Client.Core.EventsSystem;
using Talvitec.Jas.Client.UI.GuiSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentSegmentedHpBar : GuiViewComponentBase<ModelComponentSegmentedHpBar>
    {
        [SerializeField] private float separatorLength = 4f;
        [SerializeField] private Image sourceSegment;
        [SerializeField] private Image bgSourceSegment;
        [SerializeField] private Image hitSourceSegment;

        [SerializeField] private float visualizeHitTime = 0.3f;
        [SerializeField] private AnimationCurve visualizeHitAlphaBehaviour = AnimationCurve.Linear(0, 1, 1, 0);

        [SerializeField] private Image deferredSourceSegment;

        [Header("Deferred")]

        [SerializeField] private Color deferredColor = Color.white;
        [SerializeField] private float deferredColorChangeTime = 0.3f;

        [SerializeField] private RectTransform barsRect;

        [Header("Visualize hit")]
        [SerializeField] private bool visualizeHit;
        [SerializeField] private ViewFactoryForComponents factory;

        private readonly List<Image> _bgSegments = new List<Image>();
        private readonly List<Image> _hitSegments = new List<Image>();
        private readonly List<Image> _deferredSegments = new List<Image>();
        private readonly List<Image> _segments = new List<Image>();

        private float _currentHitTimer;
        private float _previousProgress;
        private float _previousHitSegmentProgress;

        private float _deferredColorTimer;
        private ICoroutineProcessor _animationProcessor;

        /// <summary>
        /// At least one segment, so segment size and length never divide by zero when the model
        /// reports 0 or less.
        /// </summary>
        private int SegmentsCount => Mathf.Max(Model.Segments.Value, 1);
        public RectTransform BarsRect => barsRect;
        public float SeparatorLength => separatorLength;

        protected override void CustomInit()
        {
            base.CustomInit();
            _currentHitTimer = 0;
            // Set above the 0 to 1 range so the first SetProgress always counts as a change.
            // InitHitBackground then empties the hit layer that this first call filled.
            _previousProgress = 2f;
            _previousHitSegmentProgress = 2f;

            // The source images are the first segment of each list; Contains keeps a re-init from
            // adding them twice.
            if (!_segments.Contains(sourceSegment))
            {
                _segments.Add(sourceSegment);
            }

            if (!_bgSegments.Contains(bgSourceSegment))
            {
                _bgSegments.Add(bgSourceSegment);
            }

            if (deferredSourceSegment != null && !_deferredSegments.Contains(deferredSourceSegment))
            {
                _deferredSegments.Add(deferredSourceSegment);
            }

            if (!_hitSegments.Contains(hitSourceSegment))
            {
                _hitSegments.Add(hitSourceSegment);
            }

            hitSourceSegment.enabled = visualizeHit;

            Model.Segments.OnValueChanged.AddSubscription(HandleChangeSegments);
            Model.Value.OnValueChanged.AddSubscription(HandleValueChange);
            Model.DeferredValue.OnValueChanged.AddSubscription(HandleDeferredValueChange);
            Model.AvailableSegments.OnValueChanged.AddSubscription(HandleAvailableSegmentsChanged);

            // Layout and fills happen first, so InitHitBackground can clear the hit fills that
            // SetProgress set here.
            UpdateSegments();
            InitHitBackground();

            if (visualizeHit)
            {
                // The coroutine exists only with visualizeHit, so the deferred color pulse also
                // runs only then.
                _animationProcessor = factory.RegisterIEnumerateProcessor(AnimationProcess());
            }
        }

        private void HandleAvailableSegmentsChanged(object sender, GenericEventArg<int> args)
        {
            PrepareSegments();
        }

        private IEnumerator AnimationProcess()
        {
            while (true)
            {
                AnimateHitSegments();
                AnimateDeferredSegments();
                yield return null;
            }
        }

        private void AnimateHitSegments()
        {
            // Nothing to animate while no hit is fading.
            if (_currentHitTimer <= 0)
                return;

            _currentHitTimer -= Time.deltaTime;
            for (var i = 0; i < _hitSegments.Count; i++)
            {
                var hitSegment = _hitSegments[i];
                var currentColor = hitSegment.color;
                // Goes from 0 just after a hit to 1 when the timer runs out. Example: time 0.3 and
                // timer 0.075 give 0.75, and the default curve turns that into alpha 0.25.
                var alpha = Mathf.InverseLerp(visualizeHitTime, 0, _currentHitTimer);
                hitSegment.color = new Color(currentColor.r, currentColor.g, currentColor.b,
                    visualizeHitAlphaBehaviour.Evaluate(alpha));
            }

            // When the fade ends, the hit layer is emptied and the hit baseline drops to the
            // current value, so the next drop flashes only from here.
            if (_currentHitTimer <= 0)
            {
                for (var i = 0; i < _hitSegments.Count; i++)
                {
                    _hitSegments[i].fillAmount = 0;
                }

                _previousHitSegmentProgress = Model.Value.Value;
            }
        }

        private void AnimateDeferredSegments()
        {
            // A zero or negative time turns the pulse off.
            if (deferredColorChangeTime <= 0)
                return;

            // The timer falls from +T to -T and then wraps up by 2T, so its absolute value is a
            // triangle wave with period 2T.
            _deferredColorTimer -= Time.deltaTime;

            if (_deferredColorTimer < -deferredColorChangeTime)
            {
                _deferredColorTimer += 2 * deferredColorChangeTime;
            }

            // Equals 1 minus abs(timer)/T. Example: T 0.3 and timer 0.15 give 0.5, halfway between
            // deferredColor and the fill color.
            var alpha = Mathf.InverseLerp(deferredColorChangeTime, 0, Mathf.Abs(_deferredColorTimer));

            // Blends toward the fill layer's current color.
            var color = Color.Lerp(deferredColor, sourceSegment.color, alpha);
            foreach (var deferredSegment in _deferredSegments)
            {
                deferredSegment.color = color;
            }
        }

        protected override void CustomUninit()
        {
            base.CustomUninit();
            _animationProcessor?.Stop();
            _animationProcessor = null;
            Model.Segments.OnValueChanged.RemoveSubscription(HandleChangeSegments);
            Model.Value.OnValueChanged.RemoveSubscription(HandleValueChange);
            Model.DeferredValue.OnValueChanged.RemoveSubscription(HandleDeferredValueChange);
            Model.AvailableSegments.OnValueChanged.RemoveSubscription(HandleAvailableSegmentsChanged);
        }

        private void HandleValueChange(object sender, GenericEventArg<float> args)
        {
            SetProgress(args.Value);
        }

        private void HandleDeferredValueChange(object sender, GenericEventArg<float> args)
        {
            SetDeferredProgress(args.Value);
        }

        private void HandleChangeSegments(object sender, GenericEventArg<int> args)
        {
            UpdateSegments();
        }

        [ContextMenu("UpdateSegments")]
        private void UpdateSegments()
        {
            PrepareSegments();
            UpdateProgress();
            UpdateDeferredProgress();
        }

        private void InitHitBackground()
        {
            foreach (var hitSegment in _hitSegments)
            {
                hitSegment.fillAmount = 0;
            }
        }

        private void UpdateProgress()
        {
            SetProgress(Model.Value.Value);
        }

        private void UpdateDeferredProgress()
        {
            SetDeferredProgress(Model.DeferredValue.Value);
        }

        private void SetProgress(float progress)
        {
            // Each segment covers an equal slice of 0 to 1. Example: with 4 segments and progress
            // 0.6, segments 0 and 1 are full, segment 2 (0.5 to 0.75) is at 0.4 and segment 3 is
            // empty.
            var segmentsCount = SegmentsCount;
            var segmentSize = 1f / segmentsCount;
            // The hit layer is touched only with visualizeHit and only when the value moved more
            // than a small tolerance.
            var checkDamage = visualizeHit && Mathf.Abs(progress - _previousProgress) > 0.0001f;

            for (var i = 0; i < segmentsCount; i++)
            {
                var segmentStart = segmentSize * i;
                var segmentEnd = segmentSize * (i + 1);
                var segmentProgress = Mathf.InverseLerp(segmentStart, segmentEnd, progress);

                // Indexes up to segmentsCount - 1 are read, so PrepareSegments must already have
                // run for the current count.
                var segment = _segments[i];
                segment.fillAmount = segmentProgress;

                if (checkDamage)
                {
                    var hitSegment = _hitSegments[i];
                    // Fills to the remembered higher value, so the gap between it and the fill
                    // layer shows the damage just taken.
                    hitSegment.fillAmount =
                        Mathf.InverseLerp(segmentStart, segmentEnd, _previousHitSegmentProgress);
                }
            }

            // Any decrease restarts the fade timer; without visualizeHit no coroutine reads it.
            if (_previousProgress > progress)
            {
                _currentHitTimer = visualizeHitTime;
            }

            if (checkDamage)
            {
                // Here the baseline only rises; it falls back when the fade ends. Example: a
                // settled 0.8 drops to 0.6 and then 0.5 within the fade, and both times the hit
                // layer fills up to 0.8.
                _previousHitSegmentProgress = Mathf.Max(progress, _previousHitSegmentProgress);
                _previousProgress = progress;
            }
        }

        private void SetDeferredProgress(float progress)
        {
            // Limited to the deferred images that exist. With no deferred source the list is
            // empty, the count is 0 and the loop does nothing.
            var segmentsCount = Mathf.Min(SegmentsCount, _deferredSegments.Count);
            var segmentSize = 1f / segmentsCount;

            for (var i = 0; i < segmentsCount; i++)
            {
                var segmentStart = segmentSize * i;
                var segmentEnd = segmentSize * (i + 1);
                var segmentProgress = Mathf.InverseLerp(segmentStart, segmentEnd, progress);

                var segment = _deferredSegments[i];
                segment.fillAmount = segmentProgress;
            }
        }

        private void PrepareSegments()
        {
            PrepareSegments(_segments, sourceSegment);
            PrepareSegments(_bgSegments, bgSourceSegment);

            if (deferredSourceSegment != null)
            {
                PrepareSegments(_deferredSegments, deferredSourceSegment);
            }

            UpdateAvailableBackgroundSegments();

            if (visualizeHit)
            {
                PrepareSegments(_hitSegments, hitSourceSegment);
            }
        }

        /// <summary>
        /// Lays out one layer. Example: width 200, 4 segments and separator 4 give length (200 -
        /// 12) / 4 = 47 and x positions -100, -49, 2 and 53 from the bar's center.
        /// </summary>
        private void PrepareSegments(List<Image> segments, Image sourceSegmentGameObject)
        {
            // The source's height is kept for every segment; only the width is recomputed.
            var cachedSizeDelta = sourceSegmentGameObject.rectTransform.sizeDelta;
            var segmentsCount = SegmentsCount;
            var separatorCount = segmentsCount > 1 ? segmentsCount - 1 : 0;
            var segmentLength = (barsRect.rect.width - separatorCount * separatorLength) / segmentsCount;

            // The list only grows; segments beyond the count are disabled rather than destroyed.
            while (segmentsCount > segments.Count)
            {
                // Each clone goes under the source's parent and keeps its local layout values.
                var newSegmentGameObject =
                    GameObject.Instantiate(sourceSegmentGameObject.gameObject,
                        sourceSegmentGameObject.transform.parent, false);
                var newSegment = newSegmentGameObject.GetComponent<Image>();
                segments.Add(newSegment);
            }

            for (var i = 0; i < segments.Count; i++)
            {
                var segment = segments[i];
                var enableSegment = i < segmentsCount;
                if (i < segmentsCount)
                {
                    var relativePosition = i * segmentLength * Vector2.right;
                    var separatorOffset = i * separatorLength * Vector2.right;
                    var position = relativePosition + separatorOffset - Vector2.right * (barsRect.rect.width / 2f);

                    segment.rectTransform.anchoredPosition = position;
                    segment.rectTransform.sizeDelta = new Vector2(segmentLength, cachedSizeDelta.y);
                }

                segment.enabled = enableSegment;
            }
        }

        private void UpdateAvailableBackgroundSegments()
        {
            // Enables the first available backgrounds, clamped to 0 through the segment count.
            // Example: 5 segments with 3 available show three. It runs after PrepareSegments and
            // overrides the enable state set there.
            var availableSegmentsCount = Mathf.Clamp(Model.AvailableSegments.Value, 0, SegmentsCount);
            for (var i = 0; i < _bgSegments.Count; i++)
            {
                var bgSegment = _bgSegments[i];

                bgSegment.enabled = i < availableSegmentsCount;
            }
        }
    }
}
