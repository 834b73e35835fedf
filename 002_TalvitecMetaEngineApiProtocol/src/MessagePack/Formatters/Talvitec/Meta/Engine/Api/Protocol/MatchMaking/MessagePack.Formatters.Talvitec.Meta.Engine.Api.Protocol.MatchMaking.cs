/*
 * Converts the match-making protocol messages to and from positional MessagePack arrays. Serialize
 * writes each field at a fixed index, and Deserialize reads the elements back by index, so the
 * write order and the case numbers must stay in step. Nested values such as tickets, request ids,
 * bundle data and the server list go to whatever formatter options.Resolver supplies. A cancel
 * request's ticket therefore passes through MatchMakingTicketFormatter, which in turn uses
 * MatchMakingRequestIdDtoFormatter for its id. A null object is written as a single nil and read
 * back as null, and the field-less messages are empty arrays.
 */
using MessagePack;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Engine.Serialization;

#pragma warning disable 219
#pragma warning disable 612
#pragma warning disable 618
#pragma warning disable 414
#pragma warning disable 168

namespace Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking
{
    /// <summary>
    /// Maps a cancel request to a four-element array: PlayerId at 0, RequestId at 1, Data at 2 and
    /// Ticket at 3.
    /// </summary>
    public sealed class CancelMatchingRpc_RequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Request>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Request value, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A null request becomes one nil value instead of an array. Deserialize recognises it
            // with TryReadNil before reading any header.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The header count must equal the number of values written after it. A new field means
            // raising this count and appending the value at the end, so that existing positions
            // keep their meaning for older readers.
            writer.WriteArrayHeader(4);
            // GetFormatterWithVerify throws when the resolver has no formatter for the type, so
            // every nested type used here must be known to the resolver in options.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.PlayerId, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto>().Serialize(ref writer, value.RequestId, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Serialize(ref writer, value.Data, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket>().Serialize(ref writer, value.Ticket, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Request Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises reader.Depth and fails once it passes the nesting limit in
            // options.Security. The matching reader.Depth-- before returning keeps the count
            // balanced for the caller, so the two must stay paired on the success path.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // length is the element count actually received, which may differ from the four that
            // Serialize writes.
            var length = reader.ReadArrayHeader();
            // The locals start at their defaults, so any field beyond the received length stays
            // null. For example, a two-element array fills PlayerId and RequestId while Data and
            // Ticket remain null.
            var __PlayerId__ = default(string);
            var __RequestId__ = default(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto);
            var __Data__ = default(global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto);
            var __Ticket__ = default(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket);

            // Elements are consumed strictly in order. Each case must read exactly one value, or
            // every later position would be misaligned.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __PlayerId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __RequestId__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __Data__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        __Ticket__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket>().Deserialize(ref reader, options);
                        break;
                    default:
                        // Positions past the known fields are skipped whole, so a sender with
                        // extra trailing fields can still be read. A five-element array loses only
                        // its fifth value.
                        reader.Skip();
                        break;
                }
            }

            // The object is built only after the whole array has been consumed, so the reader
            // already sits just past this message when it is returned.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Request();
            ____result.PlayerId = __PlayerId__;
            ____result.RequestId = __RequestId__;
            ____result.Data = __Data__;
            ____result.Ticket = __Ticket__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// CancelMatchingRpc.Response carries no fields and travels as an empty array.
    /// </summary>
    public sealed class CancelMatchingRpc_ResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Response>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Response value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // A zero-length header is the whole encoding; no depth step is taken because nothing
            // is nested.
            writer.WriteArrayHeader(0);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Response Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Without a header read or a depth step, Skip discards the entire next value whatever
            // its type or length. A non-empty array from a peer is therefore accepted and its
            // contents ignored.
            reader.Skip();
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Response();
            return ____result;
        }
    }

    /// <summary>
    /// A game server is written as [Host, Data], with Data delegated to the resolver's BundleDto
    /// formatter.
    /// </summary>
    public sealed class GetGameServersRpc_GameServerFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two positions: Host at 0 and Data at 1. Deserialize's case numbers mirror this
            // order.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Host, options);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Serialize(ref writer, value.Data, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // The depth step counts this array as one nesting level, and the BundleDto read inside
            // it may add more of its own.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Host__ = default(string);
            var __Data__ = default(global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Host__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __Data__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Missing trailing elements leave Host or Data null; for example, a one-element array
            // yields a server with a host and no data.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer();
            ____result.Host = __Host__;
            ____result.Data = __Data__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// The list request has no fields. Like the cancel response, it writes an empty array and skips
    /// any value on read.
    /// </summary>
    public sealed class GetGameServersRpc_RequestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Request>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Request value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(0);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Request Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Any non-nil value is accepted here and thrown away, so the request object is always
            // created empty.
            reader.Skip();
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Request();
            return ____result;
        }
    }

    /// <summary>
    /// The response is a one-element array wrapping the GameServers list. The resolver's list
    /// formatter handles each element through GetGameServersRpc_GameServerFormatter.
    /// </summary>
    public sealed class GetGameServersRpc_ResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Response>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Response value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(1);
            // The list itself is one element of this array, so a response holding three servers is
            // an array of length 1 whose only element is an array of three [Host, Data] pairs.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer>>().Serialize(ref writer, value.GameServers, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Response Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __GameServers__ = default(global::System.Collections.Generic.IReadOnlyList<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer>);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The list formatter comes from the resolver, so the concrete collection
                        // type behind IReadOnlyList is whatever that formatter produces.
                        __GameServers__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.IReadOnlyList<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer>>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // An empty outer array leaves GameServers null rather than an empty list.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Response();
            ____result.GameServers = __GameServers__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// A request id is written as [CreatedAt, RequestNumber] using the writer's integer methods
    /// directly, without going through the resolver.
    /// </summary>
    public sealed class MatchMakingRequestIdDtoFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(2);
            // Write picks the smallest MessagePack integer form that holds the value, so a small
            // CreatedAt takes fewer bytes than a full 64-bit one.
            writer.Write(value.CreatedAt);
            writer.Write(value.RequestNumber);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // No resolver is fetched here because both fields are read with the reader's own
            // integer methods.
            options.Security.DepthStep(ref reader);
            var length = reader.ReadArrayHeader();
            var __CreatedAt__ = default(long);
            var __RequestNumber__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // ReadInt64 accepts any MessagePack integer encoding that fits in a long,
                        // which pairs with the compact form chosen by Write.
                        __CreatedAt__ = reader.ReadInt64();
                        break;
                    case 1:
                        // ReadInt32 throws if the stored integer does not fit in an int, rather
                        // than truncating it.
                        __RequestNumber__ = reader.ReadInt32();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // An empty array yields an id with CreatedAt 0 and RequestNumber 0.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto();
            ____result.CreatedAt = __CreatedAt__;
            ____result.RequestNumber = __RequestNumber__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// A ticket is [RoomName, RequestId]. The id nests a further array, so reading one ticket takes
    /// two depth steps, and a ticket inside a cancel request takes three.
    /// </summary>
    public sealed class MatchMakingTicketFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.RoomName, options);
            // A null RequestId is passed on to its formatter, which writes it as nil, so the
            // ticket keeps two positions either way.
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto>().Serialize(ref writer, value.RequestId, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __RoomName__ = default(string);
            var __RequestId__ = default(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __RoomName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __RequestId__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // The ticket is assembled from whatever positions arrived; a one-element array gives a
            // room name with a null RequestId.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket();
            ____result.RoomName = __RoomName__;
            ____result.RequestId = __RequestId__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// PlayerJoinedResult is [PlayersInRoom, Ticket]. The count is written as a plain integer and
    /// the ticket is delegated to the resolver.
    /// </summary>
    public sealed class MatchPlayerRpc_PlayerJoinedResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerJoinedResult>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerJoinedResult value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            writer.Write(value.PlayersInRoom);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket>().Serialize(ref writer, value.Ticket, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerJoinedResult Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __PlayersInRoom__ = default(int);
            var __Ticket__ = default(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // If the array is empty, PlayersInRoom stays 0 and Ticket stays null.
                        __PlayersInRoom__ = reader.ReadInt32();
                        break;
                    case 1:
                        __Ticket__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerJoinedResult();
            ____result.PlayersInRoom = __PlayersInRoom__;
            ____result.Ticket = __Ticket__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// PlayerMatchedResult is [GameId, ServerAddress, ServerPort, GameData]. The port is the only
    /// field written directly as an integer.
    /// </summary>
    public sealed class MatchPlayerRpc_PlayerMatchedResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerMatchedResult>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerMatchedResult value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(4);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.GameId, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ServerAddress, options);
            // The port goes between the two strings and the bundle, so its position 2 must match
            // case 2 in Deserialize.
            writer.Write(value.ServerPort);
            formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Serialize(ref writer, value.GameData, options);
        }

        public global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerMatchedResult Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __GameId__ = default(string);
            var __ServerAddress__ = default(string);
            var __ServerPort__ = default(int);
            var __GameData__ = default(global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __GameId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __ServerAddress__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        // A port that does not fit a 32-bit int makes ReadInt32 throw and ends the
                        // whole read.
                        __ServerPort__ = reader.ReadInt32();
                        break;
                    case 3:
                        __GameData__ = formatterResolver.GetFormatterWithVerify<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Fields missing from a short array keep their defaults, for example ServerPort 0 and
            // GameData null when only two elements arrive.
            var ____result = new global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerMatchedResult();
            ____result.GameId = __GameId__;
            ____result.ServerAddress = __ServerAddress__;
            ____result.ServerPort = __ServerPort__;
            ____result.GameData = __GameData__;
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
