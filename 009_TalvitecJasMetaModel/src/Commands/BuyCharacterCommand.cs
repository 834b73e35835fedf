/*
 * Carries a request to buy a character, naming it by the string value of its blueprint id, which
 * Create copies in.
 */
using Talvitec.Meta.Engine.Core.Engine.Flow;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Jas.Meta.Model.Commands
{
    public class BuyCharacterCommand : ICommand
    {
        public string CharacterDescriptionId;

        public static BuyCharacterCommand Create(BlueprintId characterDescriptionId)
        {
            return new BuyCharacterCommand{CharacterDescriptionId = characterDescriptionId.Value};
        }
    }
}
