/*
 * Empty serializable settings type for the direct trajectory, which takes no parameters.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Serializable]
  public class DirectTrajectorySettings
  {
  }
}
