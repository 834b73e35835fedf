namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    /// <summary>
    /// Any command handler, as CommandsExecutor keeps it.
    /// </summary>
    public interface IHandler
    {
    }

    public interface IHandler<TCommand> : IHandler where TCommand : ICommand
    {
        void Handle(Context context, TCommand command);
    }
}
