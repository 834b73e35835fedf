namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    /// <summary>
    /// A command's payload. It is sent by its type name and run by the handler registered for its
    /// exact type.
    /// </summary>
    public interface ICommand
    {
    }
}
