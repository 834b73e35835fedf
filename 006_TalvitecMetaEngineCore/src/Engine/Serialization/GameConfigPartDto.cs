/*
 * Same layout as GameConfigDto for a game config part: blueprints and their interned-string table.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class GameConfigPartDto
    {
        [Key(0)]
        public BlueprintDto[] Blueprints { get; set; }
        [Key(1)]
        public string[] InternedStrings { get; set; }
    }
}
