/*
 * Command type with no data; what it does depends on the handler registered for it.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public class InitializePlayerCommand : ICommand
    {
    }
}
