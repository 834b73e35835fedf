// Stand-in for Entitas.EntityComponentChanged: the handler of an entity's component added/removed events.
namespace Entitas
{
    public delegate void EntityComponentChanged(IEntity entity, int index, IComponent component);
}
