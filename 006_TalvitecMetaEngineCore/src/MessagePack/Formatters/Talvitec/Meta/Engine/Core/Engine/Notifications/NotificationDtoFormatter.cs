/*
 * Converts NotificationDto to a two-element MessagePack array of message and send time, and back
 * again. The message goes to whatever formatter options.Resolver supplies for CustomObjectDto, so
 * that formatter decides its wire shape. SendTime is written inline as a 64-bit integer.
 * Deserialize creates the Dto before reading and fills properties as positions arrive, so any
 * trailing positions that are missing keep the Dto's own defaults.
 */
#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Notifications
{
    using global::System;
    using global::MessagePack;

    public sealed class NotificationDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Position 0 is Message and position 1 is SendTime, and the case indices in
            // Deserialize must use the same numbers.
            writer.WriteArrayHeader(2);
            global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDto>(formatterResolver).Serialize(ref writer, value.Message, options);
            // Write(long) chooses the smallest integer encoding that fits, and ReadInt64 accepts
            // any of them.
            writer.Write(value.SendTime);
        }

        public global::Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Counts one nesting level against the depth limit in options.Security; the decrement
            // before returning undoes it.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Message = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDto>(formatterResolver).Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.SendTime = reader.ReadInt64();
                        break;
                    default:
                        // Any position beyond the two known ones is discarded.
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
