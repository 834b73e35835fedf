/*
 * Key-only MessagePack record pairing a required integer index key with a string symbol key;
 * unlike BundleEntryDto, the index here is not nullable.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class BundleKeyDto
    {
        //
        // Properties
        //
        [Key(0)] public int IndexKey { get; set; }
        [Key(1)] public string SymbolKey { get; set; }
    }
}
