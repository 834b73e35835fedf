/*
 * Writes PlayerSnapshotDto as a three-element MessagePack array of game config version, player
 * version and player body, and reads it back by the same positions. The two versions are plain
 * 32-bit integers written inline. The body goes to the PlayerBodyDto formatter from
 * options.Resolver, so serializing a snapshot also serializes the whole body beneath it.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
    using global::System;
    using global::MessagePack;
    
    public sealed class PlayerSnapshotDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerSnapshotDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerSnapshotDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Index 0 is GameConfigVersion, 1 is PlayerVersion and 2 is PlayerBody. TransactionDto
            // stores the same two version numbers at indices 1 and 4, so the two layouts are not
            // interchangeable.
            writer.WriteArrayHeader(3);
            writer.Write(value.GameConfigVersion);
            writer.Write(value.PlayerVersion);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDto>(formatterResolver).Serialize(ref writer, value.PlayerBody, options);
        }

        public global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerSnapshotDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerSnapshotDto();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // ReadInt32 accepts any MessagePack integer encoding but throws if the
                        // value is outside the Int32 range.
                        ____result.GameConfigVersion = reader.ReadInt32();
                        break;
                    case 1:
                        ____result.PlayerVersion = reader.ReadInt32();
                        break;
                    case 2:
                        // Reading the body recurses one depth level further through the resolver's
                        // PlayerBodyDto formatter.
                        ____result.PlayerBody = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDto>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    default:
                        // Indices from 3 upward are skipped.
                        reader.Skip();
                        break;
                }
            }

            reader.Depth--;
            return ____result;
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
