// Stand-in for Entitas.EntityEvent: the handler of an entity's released and destroy events.
namespace Entitas
{
    public delegate void EntityEvent(IEntity entity);
}
