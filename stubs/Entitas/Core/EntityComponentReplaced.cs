// Stand-in for Entitas.EntityComponentReplaced: the handler of an entity's component replaced event.
namespace Entitas
{
    public delegate void EntityComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent);
}
