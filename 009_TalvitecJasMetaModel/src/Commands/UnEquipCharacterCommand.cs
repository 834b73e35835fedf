/*
 * Command naming a character to unequip by its integer id, taken with AsInt; the empty constructor
 * leaves the id zero.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class UnEquipCharacterCommand : ICommand
    {
        public int CharacterId { get; set; }

        public UnEquipCharacterCommand() { }
        public UnEquipCharacterCommand(ItemId characterInstanceId)
        {
            this.CharacterId = characterInstanceId.AsInt();
        }
    }
}
