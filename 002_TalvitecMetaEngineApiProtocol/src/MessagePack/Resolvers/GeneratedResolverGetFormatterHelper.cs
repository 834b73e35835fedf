/*
 * Maps protocol types to MessagePack formatters in two steps. A dictionary built once gives each
 * known type a small integer, and a switch turns that integer into a new formatter instance.
 * Collection types get the library's generic array and list formatters, and message types get
 * formatter classes named after them. A type that is missing from the dictionary, or whose number
 * has no case in the switch, yields null, and the caller must treat null as no formatter from this
 * helper. The dictionary numbers and the switch cases must be kept in step by hand.
 */
using System;
namespace Talvitec.Meta.Engine.Api.Protocol.MessagePack.Resolvers
{
    using global::MessagePack;

    internal static class GeneratedResolverGetFormatterHelper
    {
        /// <summary>
        /// Keyed by exact Type, so a lookup matches on type identity only. A
        /// List&lt;GameServer&gt;, or a subclass of a listed message, does not find the
        /// IReadOnlyList&lt;GameServer&gt; entry or the base type's entry. The values only select
        /// switch cases; they run from 0 to 69 and none repeats.
        /// </summary>
        private static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> lookup;

        /// <summary>
        /// The static constructor runs once, before the first call to GetFormatter, so the table is
        /// complete before any read and is never written afterwards. A repeated key in the
        /// initializer would throw here, and every later use of the class would then fail with a
        /// TypeInitializationException.
        /// </summary>
        static GeneratedResolverGetFormatterHelper()
        {
            // Capacity 70 equals the 70 entries numbered 0 through 69, so filling the table causes
            // no resize. Adding a type takes a new entry with an unused number, a larger capacity
            // and a matching case in GetFormatter.
            lookup = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(70)
            {
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor[]), 0 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerPublicProfileRpc.Response.Player[]), 1 },
                {typeof(global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[]), 2 },
                {typeof(global::System.Collections.Generic.IReadOnlyList<Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer>), 3 },
                {typeof(global::System.Collections.Generic.List<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDto>), 4 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AmbiguousResponse), 5 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor), 6 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthorizedResponse), 7 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Request), 8 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.Response), 9 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Request), 10 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc.Response), 11 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigChunkRpc.Request), 12 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigChunkRpc.Response), 13 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigRpc.Request), 14 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Config.GetConfigRpc.Response), 15 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Error), 16 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyCreateRpc.Request), 17 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyCreateRpc.Response), 18 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyDeleteDataRpc.Request), 19 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyDeleteDataRpc.Response), 20 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyDeleteMemberDataRpc.Request), 21 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyDeleteMemberDataRpc.Response), 22 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyInvitePlayerRpc.Request), 23 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyInvitePlayerRpc.Response), 24 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyJoinRpc.Request), 25 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyJoinRpc.Response), 26 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyKickRpc.Request), 27 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyKickRpc.Response), 28 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyLeaveRpc.Request), 29 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbyLeaveRpc.Response), 30 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbySetDataRpc.Request), 31 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbySetDataRpc.Response), 32 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbySetMemberDataRpc.Request), 33 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbySetMemberDataRpc.Response), 34 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbySnapshotRpc.Request), 35 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Lobby.LobbySnapshotRpc.Response), 36 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Request), 37 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc.Response), 38 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer), 39 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Request), 40 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.Response), 41 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDto), 42 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicket), 43 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerJoinedResult), 44 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerMatchedResult), 45 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.PlayerWaitsResult), 46 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.Request), 47 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc.Response), 48 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerServiceRpc.Request), 49 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.ExecuteCommandRpc.Request), 50 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.ExecuteCommandRpc.Response), 51 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.FindTransactionRpc.Request), 52 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.FindTransactionRpc.Response), 53 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerOnlineStatusRpc.Request), 54 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerOnlineStatusRpc.Response), 55 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerPublicProfileRpc.Request), 56 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerPublicProfileRpc.Response), 57 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerPublicProfileRpc.Response.Player), 58 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerRpc.Request), 59 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerRpc.Response), 60 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetSystemDateTimeRpc.Request), 61 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetSystemDateTimeRpc.Response), 62 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetTransactionRpc.Request), 63 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.GetTransactionRpc.Response), 64 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Request), 65 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc.Response), 66 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Request), 67 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc.Response), 68 },
                {typeof(global::Talvitec.Meta.Engine.Api.Protocol.Player.Transaction), 69 },
            };
        }

        /// <summary>
        /// Returns object rather than a typed formatter, so a caller has to cast the result to the
        /// formatter type for t before using it. Each hit builds a new formatter instance; nothing
        /// is cached. Example: t = typeof(MatchMakingTicket) finds 43 and returns a new
        /// MatchMakingTicketFormatter.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            int key;
            // Any type outside the table returns null here, before the switch. For example,
            // typeof(string) has no entry and ends at this line.
            if (!lookup.TryGetValue(t, out key)) return null;

            // Only some numbers have cases: 0 to 4, 7 to 11, 37 to 45 and 64 to 69. The rest reach
            // default and return null even though their types are listed. These include 5 and 6
            // for the AuthorizeRpc types, 12 to 36 for the Config and Lobby messages, and 46 to
            // 63.
            switch (key)
            {
                // Cases 0 to 2 build the library's ArrayFormatter for the element type. It writes
                // a MessagePack array header and then each element, using the formatter that the
                // resolver in the options gives for that element type.
                case 0: return new global::MessagePack.Formatters.ArrayFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc.AuthFactor>();
                // Element type is the nested profile Player, which the standard resolver covers.
                case 1: return new global::MessagePack.Formatters.ArrayFormatter<global::Talvitec.Meta.Engine.Api.Protocol.Player.GetPlayerPublicProfileRpc.Response.Player>();
                case 2: return new global::MessagePack.Formatters.ArrayFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto>();
                // Serves only members declared as exactly IReadOnlyList<GameServer>; a
                // List<GameServer> member would not match key 3.
                case 3: return new global::MessagePack.Formatters.InterfaceReadOnlyListFormatter<global::Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc.GameServer>();
                // List<BundleEntryDto> gets the library ListFormatter, which also writes a
                // MessagePack array of its elements.
                case 4: return new global::MessagePack.Formatters.ListFormatter<global::Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDto>();
                // From case 7 on, each case builds a class from the Formatters namespace. Its name
                // joins the outer RPC class and the nested type with an underscore, so
                // AuthorizeRpc.AuthorizedResponse becomes
                // AuthorizeRpc_AuthorizedResponseFormatter. Top-level types such as
                // MatchMakingTicket keep their plain name.
                case 7: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc_AuthorizedResponseFormatter();
                case 8: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc_RequestFormatter();
                case 9: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Auth.AuthorizeRpc_ResponseFormatter();
                case 10: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc_RequestFormatter();
                case 11: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Auth.BindRpc_ResponseFormatter();
                case 37: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc_RequestFormatter();
                case 38: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.CancelMatchingRpc_ResponseFormatter();
                // GameServer has its own case as well as the list type of case 3, because the list
                // and its elements are different types and each is looked up separately.
                case 39: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc_GameServerFormatter();
                case 40: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc_RequestFormatter();
                case 41: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.GetGameServersRpc_ResponseFormatter();
                // Both matchmaking DTOs get formatters here; the ticket nests a request id, so
                // both types take part in writing a ticket.
                case 42: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingRequestIdDtoFormatter();
                case 43: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchMakingTicketFormatter();
                case 44: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc_PlayerJoinedResultFormatter();
                case 45: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.MatchMaking.MatchPlayerRpc_PlayerMatchedResultFormatter();
                // Of the Player types, only GetTransactionRpc.Response (64) and keys 65 to 69 have
                // cases. The ExecuteCommandRpc and FindTransactionRpc responses, which also hold a
                // Transaction, fall to default.
                case 64: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Player.GetTransactionRpc_ResponseFormatter();
                case 65: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc_RequestFormatter();
                case 66: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Player.HandleReceiptRpc_ResponseFormatter();
                case 67: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc_RequestFormatter();
                case 68: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Player.NotificationRpc_ResponseFormatter();
                // Transaction's Events property is the EventEnvelopeDto[] type that case 2
                // handles.
                case 69: return new Talvitec.Meta.Engine.Api.Protocol.MessagePack.Formatters.Talvitec.Meta.Engine.Api.Protocol.Player.TransactionFormatter();
                // Reached for the listed types that have no generated formatter here. Null lets
                // the standard resolver that follows write them; it gives the same bytes.
                default: return null;
            }
        }
    }
}
