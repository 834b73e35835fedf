/*
 * MessagePack form of a whole game config: blueprints plus the string table their interned indexes
 * refer to.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class GameConfigDto
    {
        [Key(0)]
        public BlueprintDto[] Blueprints { get; set; }
        [Key(1)]
        public string[] InternedStrings { get; set; }
    }
}
