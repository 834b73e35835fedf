/*
 * Characters of a player; null or empty decodes to an empty collection.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class CharactersCollectionDto
    {
        [Key(0)]
        public CharacterDto[]? Characters { get; set; }
    }
}
