/*
 * Registers hook types, which must be classes with parameterless constructors.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public interface IHooksRegistry
    {
        void RegisterHook<THook>() where THook : class, IHook, new();
    }
}
