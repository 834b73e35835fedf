/*
 * Effect id factory; all of its behaviour comes from BaseIdFactory.
 */
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Weapon.Projectiles;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Projectiles
{
    public sealed class EffectIdFactory : BaseIdFactory
    {
    }
}
