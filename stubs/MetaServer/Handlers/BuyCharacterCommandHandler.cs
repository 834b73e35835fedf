// Stands in for the meta server's handler of 009's BuyCharacterCommand: the description's
// requirements are paid, then the character is created with the weapon that each of its
// equipment slots names (a free one the player owns, or a new one).
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class BuyCharacterCommandHandler : IHandler<BuyCharacterCommand>
    {
        public void Handle(Context context, BuyCharacterCommand command)
        {
            var player = JasSession.Of(context);
            var id = BlueprintId.ValueOf(command.CharacterDescriptionId);
            player.Config.Value.Characters[id].Requirements.Unlock(new JasUnlocker(player));
            var character = player.Characters.CreateNewCharacter(id);
            foreach (var slot in character.Description.WeaponSlotsForEquipment)
                character.EquipWeapon(slot.Number, player.Weapons.GetUnequippedWeaponOrCreateNew(slot.DefaultWeaponId), player.Weapons);
        }
    }
}
