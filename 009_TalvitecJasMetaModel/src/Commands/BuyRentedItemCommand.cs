/*
 * Command naming a rented character or weapon to buy. Both factories reduce the item's Id to an
 * int with AsInt, so the command holds only that number and no item kind.
 */
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class BuyRentedItemCommand : ICommand
    {
        public int ItemId { get; set; }

        public static BuyRentedItemCommand Create(Character character)
        {
            return new BuyRentedItemCommand{ ItemId = character.Id.AsInt() };
        }
        
        public static BuyRentedItemCommand Create(Weapon weapon)
        {
            return new BuyRentedItemCommand{ ItemId = weapon.Id.AsInt() };
        }
    }
}
