/*
 * Encodes TransactionDto as a six-element MessagePack array and decodes it by position. The order
 * is creation time, game config version, id, name, player version, then body. The index in each
 * Serialize line and switch case is the contract, not the property names. DateTime and the strings
 * go through formatters from options.Resolver, and the two version integers are written inline.
 * The body goes through the TransactionBodyDto formatter, which in turn writes the event
 * envelopes.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
    using global::System;
    using global::MessagePack;

    public sealed class TransactionDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Six writes follow, one for each index from 0 to 5. Adding a field means appending a
            // write and a case 6, because inserting one in the middle would shift every later
            // index.
            writer.WriteArrayHeader(6);
            // The wire form of CreatedAt depends on the resolver's DateTime formatter; the
            // library's standard one writes a MessagePack timestamp extension.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Serialize(ref writer, value.CreatedAt, options);
            writer.Write(value.GameConfigVersion);
            // Id and Name are adjacent strings, so swapping them on only one side passes every
            // type check and silently exchanges the values.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Serialize(ref writer, value.Id, options);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Serialize(ref writer, value.Name, options);
            writer.Write(value.PlayerVersion);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDto>(formatterResolver).Serialize(ref writer, value.Body, options);
        }

        public global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Steps the depth counter once for this level; the body and its envelope array add
            // further levels beneath it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // Filled property by property. A four-element array, for example, sets CreatedAt
            // through Name and leaves PlayerVersion and Body as the constructor left them.
            var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionDto();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.CreatedAt = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.DateTime>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.GameConfigVersion = reader.ReadInt32();
                        break;
                    case 2:
                        ____result.Id = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.Name = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.PlayerVersion = reader.ReadInt32();
                        break;
                    case 5:
                        ____result.Body = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDto>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    default:
                        // Anything from index 6 on is skipped, so a longer array still reads.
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
