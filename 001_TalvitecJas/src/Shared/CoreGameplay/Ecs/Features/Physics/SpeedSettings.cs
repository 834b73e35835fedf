/*
 * Acceleration curve, peak acceleration and top speed read by PhysicsUtils; the parameterless
 * constructor leaves a null curve and zeros, which GetAcceleration turns into 0.
 */
using UnityEngine;
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Physics
{
  [Serializable]
  public class SpeedSettings
  {
    public AnimationCurve accelerationCurve;
    public float maxAcceleration;
    public float maxSpeed;

    public SpeedSettings(AnimationCurve accelerationCurve, float maxAcceleration, float maxSpeed)
    {
      this.accelerationCurve = accelerationCurve;
      this.maxAcceleration = maxAcceleration;
      this.maxSpeed = maxSpeed;
    }

    public SpeedSettings()
    {
    }
  }
}
