
/*
 * Kinds of meta source: weapon or projectile.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Meta {
    public enum MetaSourceType {
        Weapon,
        Projectile,
    }
}
