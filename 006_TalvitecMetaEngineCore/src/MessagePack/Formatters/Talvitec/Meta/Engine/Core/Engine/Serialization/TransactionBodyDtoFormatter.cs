/*
 * Converts TransactionBodyDto, a wrapper around an array of event envelopes, to a one-element
 * MessagePack array and back. The Events array and each EventEnvelopeDto in it are handled by the
 * formatter options.Resolver returns for EventEnvelopeDto[]. This class only adds the outer array,
 * the nil check and the depth step.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization
{
    using global::System;
    using global::MessagePack;

    public sealed class TransactionBodyDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The outer header of 1 is followed by the Events array itself, giving the wire shape
            // [[envelope, ...]].
            writer.WriteArrayHeader(1);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[]>(formatterResolver).Serialize(ref writer, value.Events, options);
        }

        public global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Increments reader.Depth and throws past the limit in options.Security; the
            // TransactionDto formatter has already stepped once before calling here.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // An empty outer array leaves Events at whatever the constructor set.
            var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDto();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Events = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[]>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    default:
                        // Elements after the first are skipped.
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
