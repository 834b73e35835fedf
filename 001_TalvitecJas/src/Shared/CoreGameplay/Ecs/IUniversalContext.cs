/*
 * Finds entities by actor id or entity id and creates new ones; TEntity is covariant because it
 * appears only as a return type.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs
{
    public interface IUniversalContext<out TEntity> where TEntity : class, IEntity
    {
        TEntity FindActor(CcgActorId actorId);
        TEntity FindEntity(CcgEntityId entityId);
        
        TEntity CreateEntity();
    }
}
