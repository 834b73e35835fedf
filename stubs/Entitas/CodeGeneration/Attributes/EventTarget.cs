// Stand-in for Entitas.CodeGeneration.Attributes.EventTarget: whom a component event is sent to.
namespace Entitas.CodeGeneration.Attributes
{
    public enum EventTarget
    {
        Any,
        Self
    }
}
