/*
 * Holds two formatters that turn item DTOs into positional MessagePack arrays and back.
 * ItemRemovedEventDto becomes [ItemIntId, ItemStringId]. ItemsCollectionDto becomes a one-element
 * array wrapping its Items array, whose elements are written by the ItemDto[] formatter that
 * options.Resolver returns. Both write a null DTO as nil and guard nesting with the reader's depth
 * counter. Both also skip positions they do not know, so a stream with fewer or more elements
 * still decodes.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
    using global::System;
    using global::MessagePack;

    public sealed class ItemRemovedEventDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Order is fixed: the int id at index 0, the string id at index 1, and cases 0 and 1
            // of Deserialize rely on it.
            writer.WriteArrayHeader(2);
            writer.Write(value.ItemIntId);
            // The string goes through the resolver's String formatter, so a null id is written as
            // nil rather than as an empty string.
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Serialize(ref writer, value.ItemStringId, options);
        }

        public global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises reader.Depth and throws past the configured limit; the decrement before
            // returning restores it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // The DTO is built before reading, so a zero-length array yields a DTO whose
            // properties keep whatever its parameterless constructor set.
            var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDto();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // ReadInt32 throws if the stored integer does not fit in 32 bits.
                        ____result.ItemIntId = reader.ReadInt32();
                        break;
                    case 1:
                        ____result.ItemStringId = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::System.String>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            reader.Depth--;
            return ____result;
        }
    }
}

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
    using global::System;
    using global::MessagePack;

    public sealed class ItemsCollectionDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Even with one field the Items array is wrapped in an outer one-element array, so the
            // wire form is [[item, ...]] rather than a bare item array.
            writer.WriteArrayHeader(1);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto[]>(formatterResolver).Serialize(ref writer, value.Items, options);
        }

        public global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // If the outer array has zero elements, this case never runs and Items
                        // stays at the constructor's value.
                        ____result.Items = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto[]>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    default:
                        // Anything after index 0 is skipped.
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
