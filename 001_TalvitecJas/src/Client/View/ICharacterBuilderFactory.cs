/*
 * Creates a model builder for a CharacterDescription; Return takes a builder back.
 */
using Talvitec.Jas.Meta.Model.Characters;

namespace Talvitec.Jas.Client.View
{
    public interface ICharacterBuilderFactory
    {
        IMetaCharacterModelBuilder CreateCharacterBuilder(CharacterDescription description);
        void Return(IMetaCharacterModelBuilder builder);
    }
}
