/*
 * MessagePack record for a blueprint: an id, a data bundle, tags and a bundle list, plus interned
 * integer indices for the id and tags under keys 4 and 5.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class BlueprintDto
    {
        //
        // Properties
        //
        [Key(0)] public string Id { get; set; }
        [Key(1)] public BundleDto Data { get; set; }
        [Key(2)] public string[] Tags { get; set; }
        [Key(3)] public BundleDto[] DataList { get; set; }

        //
        // Interned
        //
        [Key(4)] public int? InternedIdIdx { get; set; }
        [Key(5)] public int[] InternedTagsIdx { get; set; }
    }
}
