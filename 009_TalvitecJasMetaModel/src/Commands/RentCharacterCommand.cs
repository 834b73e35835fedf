/*
 * Command naming a character description to rent by the string value of its blueprint id. Both
 * factories read Value, so passing a blueprint id or a description with that same Id gives equal
 * commands.
 */
using Talvitec.Jas.Meta.Model.Characters;
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public sealed class RentCharacterCommand : ICommand
    {
        public string DescriptionId { get; set; }

        public static RentCharacterCommand Create(BlueprintId descriptionId)
        {
            return new RentCharacterCommand
            {
                DescriptionId = descriptionId.Value
            };
        }
        
        public static RentCharacterCommand Create(CharacterDescription description)
        {
            return new RentCharacterCommand
            {
                DescriptionId = description.Id.Value
            };
        }
    }
}
