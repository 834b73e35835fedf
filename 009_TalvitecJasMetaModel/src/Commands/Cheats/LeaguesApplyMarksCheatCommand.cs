/*
 * Cheat command carrying only a marks count, zero unless set.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands.Cheats
{
    public class LeaguesApplyMarksCheatCommand : ICommand
    {
        public int MarksCount { get; set; }
    }
}
