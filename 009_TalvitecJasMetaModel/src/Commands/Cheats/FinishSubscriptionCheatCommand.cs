/*
 * Cheat command with no data; its type alone is the request.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    public sealed class FinishSubscriptionCheatCommand : ICommand { }
}
