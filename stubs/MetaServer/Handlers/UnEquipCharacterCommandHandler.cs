// Stands in for the meta server's handler of 009's UnEquipCharacterCommand: the character leaves
// its drop-team slot.
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class UnEquipCharacterCommandHandler : IHandler<UnEquipCharacterCommand>
    {
        public void Handle(Context context, UnEquipCharacterCommand command)
        {
            var player = JasSession.Of(context);
            player.UnEquip(player.Characters.GetCharacter(ItemId.ValueOf(command.CharacterId)));
        }
    }
}
