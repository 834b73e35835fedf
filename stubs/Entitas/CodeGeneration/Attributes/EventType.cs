// Stand-in for Entitas.CodeGeneration.Attributes.EventType: whether a component event fires on add or remove.
namespace Entitas.CodeGeneration.Attributes
{
    public enum EventType
    {
        Added,
        Removed
    }
}
