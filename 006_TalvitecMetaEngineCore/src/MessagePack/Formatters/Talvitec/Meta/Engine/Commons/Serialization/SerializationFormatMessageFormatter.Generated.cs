/*
 * Maps the SerializationFormat enum to and from a single MessagePack integer, with no array
 * wrapper and no nil marker around it.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Commons.Serialization
{
    using global::System;
    using global::MessagePack;

    public sealed class SerializationFormatFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Commons.Serialization.SerializationFormat>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Commons.Serialization.SerializationFormat value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Casting to Byte writes the enum's numeric value as a compact unsigned integer.
            writer.Write((System.Byte)value);
        }

        public global::Talvitec.Meta.Engine.Commons.Serialization.SerializationFormat Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // Reads the byte back and casts it, with no check that the number names a defined
            // member of the enum.
            return (global::Talvitec.Meta.Engine.Commons.Serialization.SerializationFormat)reader.ReadByte();
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
