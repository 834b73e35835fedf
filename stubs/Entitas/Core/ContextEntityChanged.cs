// Stand-in for Entitas.ContextEntityChanged: the handler of a context's entity created/destroyed events.
namespace Entitas
{
    public delegate void ContextEntityChanged(IContext context, IEntity entity);
}
