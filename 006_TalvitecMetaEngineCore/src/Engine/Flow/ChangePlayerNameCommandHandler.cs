/*
 * Handles ChangePlayerNameCommand by overwriting the context player's name with the command's
 * value, with no checks.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public class ChangePlayerNameCommandHandler : IHandler<ChangePlayerNameCommand>
    {
        public void Handle(Context context, ChangePlayerNameCommand command)
        {
            context.Player.Name = command.NewPlayerName;
        }
    }
}
