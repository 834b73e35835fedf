/*
 * Client Entitas component holding the spawn resolver that is set before each shot.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles
{
  [Client]
  public class ProjectileSpawnResolverComponent : IComponent
  {
    public IProjectileSpawnResolver resolver;
  }
}
