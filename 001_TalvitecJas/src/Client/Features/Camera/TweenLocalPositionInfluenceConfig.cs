/*
 * Asset describing a local position tween: target offset, duration, and either a custom curve or
 * an ease.
 */
using DG.Tweening;
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public class TweenLocalPositionInfluenceConfig : ScriptableObject
    {
        public Vector3 position = Vector3.back;
        public float duration = 0.5f;
        public bool useCurve;
        public AnimationCurve curve;
        public Ease ease;
    }
}
