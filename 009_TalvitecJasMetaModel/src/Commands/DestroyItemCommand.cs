/*
 * Command naming a character or weapon to destroy. Both factories reduce the item's Id to an int
 * with AsInt, so the command holds only that number and no item kind.
 */
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Jas.Meta.Model.Weapons;
using Talvitec.Meta.Engine.Core.Engine.Flow;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class DestroyItemCommand : ICommand
    {
        public int ItemId { get; set; }

        public static DestroyItemCommand Create(Character character)
        {
            return new DestroyItemCommand{ ItemId = character.Id.AsInt() };
        }
        
        public static DestroyItemCommand Create(Weapon weapon)
        {
            return new DestroyItemCommand{ ItemId = weapon.Id.AsInt() };
        }
    }
}
