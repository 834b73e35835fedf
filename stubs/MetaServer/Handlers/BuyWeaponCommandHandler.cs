// Stands in for the meta server's handler of 009's BuyWeaponCommand: the description's requirements
// are paid, then the weapon is created.
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class BuyWeaponCommandHandler : IHandler<BuyWeaponCommand>
    {
        public void Handle(Context context, BuyWeaponCommand command)
        {
            var player = JasSession.Of(context);
            var id = BlueprintId.ValueOf(command.WeaponDescriptionId);
            player.Config.Value.Weapons[id].Requirements.Unlock(new JasUnlocker(player));
            player.Weapons.CreateNewWeapon(id);
        }
    }
}
