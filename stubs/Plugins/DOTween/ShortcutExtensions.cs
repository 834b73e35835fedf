// Stand-in for DG.Tweening.ShortcutExtensions: tweens of a Transform (targeted at it, so DOKill finds them).
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(() =>
            {
                var start = target.localPosition;
                var change = endValue - start;
                return (t, increments) =>
                {
                    var value = start + change * (t + increments);
                    target.localPosition = snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value;
                };
            }, duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(() =>
            {
                var start = target.localScale;
                var change = endValue - start;
                return (t, increments) => target.localScale = start + change * (t + increments);
            }, duration, target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() =>
            {
                var start = target.rotation;
                var startEuler = target.eulerAngles;
                switch (mode)
                {
                    case RotateMode.FastBeyond360:
                        return (t, increments) => target.rotation = Quaternion.Euler(startEuler + (endValue - startEuler) * (t + increments));
                    case RotateMode.WorldAxisAdd:
                        return (t, increments) => target.rotation = Quaternion.Euler(endValue * (t + increments)) * start;
                    case RotateMode.LocalAxisAdd:
                        return (t, increments) => target.rotation = start * Quaternion.Euler(endValue * (t + increments));
                    default:
                        var end = Quaternion.Euler(endValue);
                        return (t, increments) => target.rotation = Quaternion.SlerpUnclamped(start, end, t);
                }
            }, duration, target);
        }

        /// <summary>The scale swings around its start by punch, vibrato times, dying out; it ends where it began.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return new TweenerCore<Vector3, Vector3[], VectorOptions>(() =>
            {
                var start = target.localScale;
                return (t, increments) =>
                {
                    var swing = Mathf.Sin(t * Mathf.PI * Mathf.Max(1, vibrato)) * (1f - t);
                    var back = swing < 0f ? Mathf.Clamp01(elasticity) : 1f;
                    target.localScale = start + punch * (swing * back);
                };
            }, duration, target).SetEase(Ease.Linear);
        }

        /// <summary>
        /// randomness and randomnessMode are ignored here, so each shake point is drawn
        /// independently; DOTween uses randomness to limit how far each shake direction turns from
        /// the one before.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            return new TweenerCore<Vector3, Vector3[], VectorOptions>(() =>
            {
                var start = target.localPosition;
                var shake = new Shake(strength, vibrato, fadeOut);
                return (t, increments) =>
                {
                    var value = start + shake.Offset(t);
                    target.localPosition = snapping ? new Vector3(Mathf.Round(value.x), Mathf.Round(value.y), Mathf.Round(value.z)) : value;
                };
            }, duration, target).SetEase(Ease.Linear);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90,
            bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full)
        {
            return new TweenerCore<Quaternion, Vector3[], QuaternionOptions>(() =>
            {
                var start = target.localRotation;
                var shake = new Shake(strength, vibrato, fadeOut);
                return (t, increments) => target.localRotation = start * Quaternion.Euler(shake.Offset(t));
            }, duration, target).SetEase(Ease.Linear);
        }

        /// <summary>Random offsets within strength, vibrato a unit of progress, fading out; zero at the end.</summary>
        private sealed class Shake
        {
            private readonly Vector3[] m_Points;
            private readonly bool m_FadeOut;

            internal Shake(Vector3 strength, int vibrato, bool fadeOut)
            {
                // Here vibrato counts shake points over the whole tween, whatever its duration;
                // DOTween multiplies vibrato by duration to get the number of shakes.
                m_FadeOut = fadeOut;
                m_Points = new Vector3[Mathf.Max(1, vibrato) + 1];
                for (var i = 0; i < m_Points.Length - 1; i++)
                    m_Points[i] = Vector3.Scale(Random.insideUnitSphere, strength);
                m_Points[m_Points.Length - 1] = Vector3.zero;
            }

            internal Vector3 Offset(float t)
            {
                var scaled = Mathf.Clamp01(t) * (m_Points.Length - 1);
                var index = Mathf.Min((int)scaled, m_Points.Length - 2);
                var from = index == 0 ? Vector3.zero : m_Points[index - 1];
                var offset = Vector3.Lerp(from, m_Points[index], scaled - index);
                return m_FadeOut ? offset * (1f - t) : offset;
            }
        }
    }
}
