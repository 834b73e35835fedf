// Stands in for the meta server's handler of 009's EquipCharacterCommand: the character takes the
// drop-team slot of its faction.
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class EquipCharacterCommandHandler : IHandler<EquipCharacterCommand>
    {
        public void Handle(Context context, EquipCharacterCommand command)
        {
            var player = JasSession.Of(context);
            var character = player.Characters.GetCharacter(ItemId.ValueOf(command.CharacterId));
            var faction = character.Faction.Get();
            new EquipBehaviour(player.DropTeams.GetSlots(faction), player.Characters.GetCharactersOf(faction).ToList<IEquipment>())
                .EquipToSlot(SlotNumber.ValueOf(command.SlotNumber).Index, character.Id);
        }
    }
}
