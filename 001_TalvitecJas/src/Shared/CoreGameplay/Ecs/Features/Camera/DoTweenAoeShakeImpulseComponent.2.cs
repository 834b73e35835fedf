/*
 * Events component for an area shake impulse: two shake settings named min and max, a radius and a
 * world position. DoTweenPositionShakeData holds serializable DOTween position-shake parameters
 * with inspector defaults; vibrato is limited to 0–25 in the inspector.
 */
using System;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
    [Events]
    public class DoTweenAoeShakeImpulseComponent : IComponent
    {
        public DoTweenPositionShakeData min;
        public DoTweenPositionShakeData max;
        public float radius;
        public Vector3 position;
    }

    [Serializable]
    public class DoTweenPositionShakeData
    {
        public bool snapping;
        public Vector3 strength = 0.2f * Vector3.one;
        public float randomness = 90;

        [Range(0, 25)]
        public int vibrato = 10;
        public bool fadeOut = true;
        public float duration = 0.5f;
    }
}
