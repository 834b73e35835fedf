// Stands in for the meta server's handler of 006's InitializePlayerCommand, which a new player's
// first GetPlayer runs: building the 009 JasPlayer in this writable context creates the items its
// modules keep (the upgrade-tokens shop, ...), so that the client can read the player read-only;
// each drop-team slot that the config predefines (PlayerInitialDropTeamMember) gets its character
// with that character's weapons.
using System.Linq;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Equips;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace MetaServer.Handlers
{
    public sealed class InitializePlayerCommandHandler : IHandler<InitializePlayerCommand>
    {
        public void Handle(Context context, InitializePlayerCommand command)
        {
            var player = JasSession.Of(context);
            foreach (var dropTeam in player.DropTeams.All)
            foreach (var slot in dropTeam.Slots)
            {
                if (!slot.Description.PredefinedCharacter.TryGet(out var member)) continue;

                var character = player.Characters.CreateNewCharacter(member.CharacterId);
                for (var index = 0; index < member.Weapons.Count; index++)
                {
                    if (member.Weapons[index].TryGet(out var weaponId))
                        character.EquipWeapon(SlotNumber.FromIndex(index), player.Weapons.CreateNewWeapon(weaponId), player.Weapons);
                }

                new EquipBehaviour(dropTeam.Slots, player.Characters.GetCharactersOf(dropTeam.Faction).ToList<IEquipment>())
                    .EquipToSlot(slot.Index, character.Id);
            }
        }
    }
}
