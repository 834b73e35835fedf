/*
 * Command carrying one battle count, which is zero when left unset.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    public class SetBattlesCountCommand : ICommand
    {
        public int BattlesCount;
    }
}
