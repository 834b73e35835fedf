// Stands in for the meta server's handler of 009's UnlockDropTeamSlotCommand: the faction's drop-
// team slot is unlocked by its requirements.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class UnlockDropTeamSlotCommandHandler : IHandler<UnlockDropTeamSlotCommand>
    {
        public void Handle(Context context, UnlockDropTeamSlotCommand command)
        {
            var player = JasSession.Of(context);
            player.DropTeams.GetSlot(Faction.ValueOf(command.Faction), command.SlotIndex).Unlock(new JasUnlocker(player));
        }
    }
}
