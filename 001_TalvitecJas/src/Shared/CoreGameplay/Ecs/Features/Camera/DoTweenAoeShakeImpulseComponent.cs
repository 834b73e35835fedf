/*
 * Event component carrying an impact position and radius, plus shake timing, strength and fade
 * values, raised on the entity holding it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Camera
{
  [Event(EventTarget.Self)]
  public class DoTweenAoeShakeImpulseComponent : IComponent
  {
    public Vector3 ImpactWorldPosition;
    public float ImpactRadius;
    public float ImpactDuration;
    public float MaxShakeDuration;
    public float ShakeStrength;

    public float FadeOutFrom;
    public float FadeInFrom;
  }
}
