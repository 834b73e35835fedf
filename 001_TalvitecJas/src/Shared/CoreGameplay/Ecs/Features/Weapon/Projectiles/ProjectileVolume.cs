/*
 * MonoBehaviour that only holds a volume curve with start and end values and has no behaviour of
 * its own.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Services;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  public class ProjectileVolume : MonoBehaviour
  {
    public AnimationCurve volumeCurve;
    public float startVolume;
    public float endVolume;
  }
}
