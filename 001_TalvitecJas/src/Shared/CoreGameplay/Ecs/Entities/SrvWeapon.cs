/*
 * Holds a server entity as a weapon handle without adding behaviour.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Entities
{
    public struct SrvWeapon
    {
        public readonly ServerEntity Entity;

        public SrvWeapon(ServerEntity entity) => this.Entity = entity;
    }
}
