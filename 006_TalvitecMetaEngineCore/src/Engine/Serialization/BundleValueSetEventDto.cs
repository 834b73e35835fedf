/*
 * Carries one full bundle entry, key plus typed value, for a set-value event.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class BundleValueSetEventDto
    {
        [Key(0)]
        public BundleEntryDto? Entry { get; set; }
    }
}
