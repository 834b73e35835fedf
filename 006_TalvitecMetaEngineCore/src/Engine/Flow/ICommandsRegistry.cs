/*
 * Maps command types to handler types, both with parameterless constructors, and tells whether a
 * command has a handler.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public interface ICommandsRegistry
    {
        void RegisterCommand<TCommand, THandler>()
            where TCommand : ICommand, new()
            where THandler : class, IHandler<TCommand>, new();

        bool HasHandlerFor<TCommand>() where TCommand : ICommand, new();
    }
}
