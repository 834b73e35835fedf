/*
 * Command type whose only data is the name the player should get.
 */
namespace Talvitec.Meta.Engine.Core.Engine.Flow
{
    public class ChangePlayerNameCommand : ICommand
    {
        public string NewPlayerName { get; set; }
    }
}
