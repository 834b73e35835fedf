using Talvitec.Meta.Engine.Commons.Serialization;
using MessagePack;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    /// <summary>
    /// DTO for any data model that exists in the engine
    /// </summary>
    [MessagePackObject(keyAsPropertyName: false)]
    public class CustomObjectDto
    {
        [Key(0)]
        public SerializationFormat Format { get; set; }

        /// <summary>
        /// Serialization name looked up in the type registry; Bytes are deserialized as that type.
        /// </summary>
        [Key(1)]
        public string? Type { get; set; }

        [Key(2)]
        public byte[]? Bytes { get; set; }
    }
}
