/*
 * Cheat command with no fields; its type alone is the request.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    public class GrantAllWeaponsCheatCommand : ICommand
    {
    }
}
