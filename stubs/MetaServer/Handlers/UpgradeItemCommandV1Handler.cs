// Stands in for the meta server's handler of 009's UpgradeItemCommandV1: the character or weapon
// goes to its next level (on a perk branch if one is chosen).
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Upgrades;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class UpgradeItemCommandV1Handler : IHandler<UpgradeItemCommandV1>
    {
        public void Handle(Context context, UpgradeItemCommandV1 command)
        {
            var player = JasSession.Of(context);
            var itemId = ItemId.ValueOf(command.ItemId);
            IUpgradableItem item = player.Characters.TryGetCharacter(itemId, out var character)
                ? character
                : player.Weapons.GetWeapon(itemId);
            var branch = command.Branch.HasValue ? Maybe.Some(command.Branch.Value) : Maybe<int>.None;
            item.UpgradableTrait.UpgradeToNextLevel(branch, player.Wallet, player.Analytics);
        }
    }
}
