// Stands in for the meta server's handler of 009's BuyRentedItemCommand: the rented character or
// weapon is paid for through its description's requirements, as a purchase is, and is then owned.
using System;
using Talvitec.Jas.Meta.Model;
using Talvitec.Jas.Meta.Model.Commands;
using Talvitec.Jas.Meta.Model.Rent;
using Talvitec.Jas.Meta.Model.Unlocks;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace MetaServer.Handlers
{
    public sealed class BuyRentedItemCommandHandler : IHandler<BuyRentedItemCommand>
    {
        public void Handle(Context context, BuyRentedItemCommand command)
        {
            var player = JasSession.Of(context);
            var itemId = ItemId.ValueOf(command.ItemId);
            IRentableItem item;
            Requirements requirements;
            if (player.Characters.TryGetCharacter(itemId, out var character))
                (item, requirements) = (character, character.Description.Requirements);
            else
            {
                var weapon = player.Weapons.GetWeapon(itemId);
                (item, requirements) = (weapon, weapon.Description.Requirements);
            }
            if (!item.IsRented())
                throw new InvalidOperationException($"Item is not rented (item_id={itemId})");
            requirements.Unlock(new JasUnlocker(player));
            item.SetRented(false);
        }
    }
}
