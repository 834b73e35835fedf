/*
 * Names the bundle key whose value was removed; a non-blank SymbolKey wins over IndexKey when
 * decoded.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class BundleValueRemovedEventDto
    {
        [Key(0)]
        public int IndexKey { get; set; }

        [Key(1)]
        public string? SymbolKey { get; set; }
    }
}
