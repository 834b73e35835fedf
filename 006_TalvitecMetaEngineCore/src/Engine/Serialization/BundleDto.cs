/*
 * MessagePack wrapper whose sole content, stored under key 0, is an array of bundle entries.
 */
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    [MessagePackObject]
    public class BundleDto
    {
        //
        // Properties
        //
        [Key(0)] public BundleEntryDto[] Entries { get; set; }
    }
}
