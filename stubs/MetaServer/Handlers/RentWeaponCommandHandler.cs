// Stands in for the meta server's handler of 009's RentWeaponCommand: with an active subscription
// that carries rent content, and fewer rented copies of the weapon than its limit (the client's
// InitRent rule), the weapon is created and marked rented.
using System;
using System.Linq;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class RentWeaponCommandHandler : IHandler<RentWeaponCommand>
    {
        public void Handle(Context context, RentWeaponCommand command)
        {
            var player = JasSession.Of(context);
            var id = BlueprintId.ValueOf(command.DescriptionId);
            if (player.Weapons.Count(w => w.IsRented() && w.Description.Id == id) >= JasSession.RentLimit(player, context))
                throw new InvalidOperationException("Rent is not available for weapon " + command.DescriptionId);
            player.Weapons.CreateNewWeapon(id).SetRented(true);
        }
    }
}
