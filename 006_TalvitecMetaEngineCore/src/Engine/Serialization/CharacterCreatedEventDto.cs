/*
 * Wire shape of a character-creation event; a non-blank string id wins over the numeric id when
 * decoded.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class CharacterCreatedEventDto : ICharacterRefDto
    {
        [Key(0)]
        public int CharacterIntId { get; set; }

        [Key(1)]
        public string? CharacterStringId { get; set; }
    }
}
