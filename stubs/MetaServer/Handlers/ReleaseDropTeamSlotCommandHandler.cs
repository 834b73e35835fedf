// Stands in for the meta server's handler of 009's ReleaseDropTeamSlotCommand: the faction's drop-
// team slot is emptied.
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class ReleaseDropTeamSlotCommandHandler : IHandler<ReleaseDropTeamSlotCommand>
    {
        public void Handle(Context context, ReleaseDropTeamSlotCommand command)
        {
            var player = JasSession.Of(context);
            var faction = Faction.ValueOf(command.Faction);
            new EquipBehaviour(player.DropTeams.GetSlots(faction), player.Characters.GetCharactersOf(faction).ToList<IEquipment>())
                .ReleaseSlot(command.SlotIndex);
        }
    }
}
