/*
 * One MessagePack bundle entry: a nullable index key, a symbol key, a type byte, and three value
 * slots for a number, a string and a nested bundle.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class BundleEntryDto
    {
        //
        // Properties
        //
        [Key(0)] public int? IndexKey { get; set; }
        [Key(1)] public string SymbolKey { get; set; }
        [Key(2)] public byte ValueType { get; set; }

        [Key(3)] public long? NumericPlaceholder { get; set; }
        [Key(4)] public string StringPlaceholder { get; set; }
        /// <summary>
        /// A nested BundleDto here lets bundles form trees.
        /// </summary>
        [Key(5)] public BundleDto BundlePlaceholder { get; set; }

        //
        // Interned
        //
        [Key(6)] public int? InternedSymbolKeyIdx { get; set; }
        [Key(7)] public int? InternedStringPlaceholderIdx { get; set; }
    }
}
