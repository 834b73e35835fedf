/*
 * Converts the player protocol messages (transactions, receipt handling and notifications) to and
 * from positional MessagePack arrays, nesting a Transaction inside the two responses that carry
 * one. Serialize writes each field at a fixed index, while Deserialize reads by index, skips
 * unknown positions and leaves missing ones at their defaults. Transaction and
 * GetTransactionRpc.Response are built through constructors once all values are read; the other
 * types are created empty and filled through property setters. NotificationRpc.Request keeps
 * position 0 as a nil, so its fields sit at 1 and 2.
 */
using System;
using MessagePack;
using Talvitec.Meta.Engine.Core.Engine.Serialization;

#pragma warning disable 219
#pragma warning disable 612
#pragma warning disable 618
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Player
{
    /// <summary>
    /// GetTransactionRpc.Response is a one-element array holding its Transaction, which is written
    /// and read by the resolver's Transaction formatter.
    /// </summary>
    public sealed class GetTransactionRpc_ResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Player.GetTransactionRpc.Response>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Player.GetTransactionRpc.Response value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(1);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction>().Serialize(ref writer, value.Transaction, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Player.GetTransactionRpc.Response Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // The depth step covers this wrapper array; the nested Transaction adds its own level,
            // and so does its event array.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Transaction__ = default(global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Transaction__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // The transaction is handed to the constructor, so it must be fully read first. An
            // empty array passes null.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Player.GetTransactionRpc.Response(__Transaction__);
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// A receipt request is [Receipt, LocalizedIsoCurrencyCode, LocalizedPrice], with the price
    /// written directly rather than through the resolver.
    /// </summary>
    public sealed class HandleReceiptRpc_RequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Request>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Request value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Receipt, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LocalizedIsoCurrencyCode, options);
            // The price is stored as a 64-bit MessagePack float.
            writer.Write(value.LocalizedPrice);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Request Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Receipt__ = default(string);
            var __LocalizedIsoCurrencyCode__ = default(string);
            var __LocalizedPrice__ = default(double);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Receipt__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __LocalizedIsoCurrencyCode__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        // ReadDouble also accepts integer and 32-bit float encodings, so a price
                        // sent as the integer 5 is read as 5.0.
                        __LocalizedPrice__ = reader.ReadDouble();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // A short array leaves the missing strings null and the price at 0.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Request();
            ____result.Receipt = __Receipt__;
            ____result.LocalizedIsoCurrencyCode = __LocalizedIsoCurrencyCode__;
            ____result.LocalizedPrice = __LocalizedPrice__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// HandleReceiptRpc.Response has the same [Transaction] layout as GetTransactionRpc.Response,
    /// but its object is filled through a setter after reading.
    /// </summary>
    public sealed class HandleReceiptRpc_ResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Response>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Response value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(1);
            // A null Transaction is passed to its formatter, which writes nil, so the array always
            // has one element.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction>().Serialize(ref writer, value.Transaction, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Response Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Transaction__ = default(global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Transaction__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Response();
            ____result.Transaction = __Transaction__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// A notification request is [nil, PlayerId, Notification]; position 0 holds no field.
    /// </summary>
    public sealed class NotificationRpc_RequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Request>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Request value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(3);
            // This nil fills position 0 so that PlayerId and Notification land at 1 and 2.
            // Removing it would shift both fields down by one and break reading on the other side.
            writer.WriteNil();
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PlayerId, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto>().Serialize(ref writer, value.Notification, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Request Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The received array must have at least three elements for the notification to be
            // read; with two, only PlayerId is set.
            var length = reader.ReadArrayHeader();
            var __PlayerId__ = default(string);
            var __Notification__ = default(global::Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    // There is no case 0. The nil at position 0, or anything else a sender puts
                    // there, falls through to the default branch and is skipped.
                    case 1:
                        __PlayerId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __Notification__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Request();
            ____result.PlayerId = __PlayerId__;
            ____result.Notification = __Notification__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// The notification response has no fields. It is written as an empty array, and Deserialize
    /// discards the next value without checking its shape.
    /// </summary>
    public sealed class NotificationRpc_ResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Response>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Response value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(0);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Response Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            reader.Skip();
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Response();
            return ____result;
        }
    }

    /// <summary>
    /// A Transaction is [Timestamp, GameConfigVersion, PlayerVersion, Events]. The timestamp and
    /// the event array go through resolver formatters, and the two versions are written as
    /// integers.
    /// </summary>
    public sealed class TransactionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(4);
            // The DateTime encoding is whatever the resolver's DateTime formatter produces, so
            // both ends must use resolvers that agree on it.
            formatterResolver.GetFormatterWithVerify<System.DateTime>().Serialize(ref writer, value.Timestamp, options);
            writer.Write(value.GameConfigVersion);
            writer.Write(value.PlayerVersion);
            // Events is a single array element whose items each go through the resolver's
            // EventEnvelopeDto formatter.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[]>().Serialize(ref writer, value.Events, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Timestamp__ = default(System.DateTime);
            var __GameConfigVersion__ = default(int);
            var __PlayerVersion__ = default(int);
            var __Events__ = default(global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[]);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Timestamp__ = formatterResolver.GetFormatterWithVerify<System.DateTime>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        // Both version numbers are read as 32-bit ints and throw if the stored
                        // value is out of range.
                        __GameConfigVersion__ = reader.ReadInt32();
                        break;
                    case 2:
                        __PlayerVersion__ = reader.ReadInt32();
                        break;
                    case 3:
                        __Events__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[]>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // All four values are passed to the constructor in array order. A shorter array leaves
            // the missing ones at default(DateTime), 0 for the versions and null for Events.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction(__Timestamp__, __GameConfigVersion__, __PlayerVersion__, __Events__);
            reader.Depth--;
            return ____result;
        }
    }

}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore 219
