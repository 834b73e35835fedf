/*
 * Encodes PlayerBodyDto as a four-element MessagePack array of player id, internals bundle,
 * characters collection and items collection, and decodes it again. Apart from the id string, each
 * element is a nested DTO. Each one is handed to the formatter options.Resolver returns for its
 * type, so the whole player body is written in one recursive pass. Each nested formatter does its
 * own nil check and, on reading, its own depth step. Depth therefore rises by one per level of
 * nesting.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
    using global::System;
    using global::MessagePack;

    public sealed class PlayerBodyDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Four positions in this order: PlayerId, Internals, Characters, Items. Deserialize
            // reads cases 0 to 3 in the same order, so reordering one side without the other
            // misreads the data.
            writer.WriteArrayHeader(4);
            // PlayerId uses the String formatter, so null becomes nil; the nested DTOs below are
            // encoded entirely by their own resolver formatters.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Serialize(ref writer, value.PlayerId, options);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>(formatterResolver).Serialize(ref writer, value.Internals, options);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDto>(formatterResolver).Serialize(ref writer, value.Characters, options);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto>(formatterResolver).Serialize(ref writer, value.Items, options);
        }

        public global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Each nested Deserialize repeats this step. Starting from depth 0 with the formatters
            // in this code, a snapshot holding a body holding an items collection reaches depth 3
            // inside the ItemsCollectionDto formatter.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // Built before the loop, so positions missing from a shorter array leave the matching
            // properties untouched.
            var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDto();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.PlayerId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Internals = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.Characters = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDto>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.Items = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    default:
                        // Positions from index 4 on are skipped.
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
