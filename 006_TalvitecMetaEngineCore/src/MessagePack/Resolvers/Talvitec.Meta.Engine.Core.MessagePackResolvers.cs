#pragma warning disable 108 // hides inherited member.
#pragma warning disable 162
#pragma warning disable 219

namespace Talvitec.Meta.Engine.Core.MessagePack.Resolvers
{
    using global::System;
    using global::MessagePack;

    /// <summary>
    /// Has no instance state; its only state is the lookup table, which the static constructor
    /// writes once and which is only read afterwards, so concurrent GetFormatter calls share it
    /// without any locking.
    /// </summary>
    internal static class GeneratedResolverGetFormatterHelper
    {
        /// <summary>
        /// Keys are exact runtime types, so a derived class, an interface, a List&lt;T&gt; or a
        /// jagged array of a listed type is not found. Values are case numbers for GetFormatter's
        /// switch, running from 0 through 39 with no gaps.
        /// </summary>
        static readonly global::System.Collections.Generic.Dictionary<global::System.Type, int> lookup;

        static GeneratedResolverGetFormatterHelper()
        {
            // The capacity of 40 equals the number of entries, so the dictionary never grows while
            // it is filled. A repeated key in this initializer would make Add throw, and that
            // exception would surface as a TypeInitializationException on first use of the class.
            lookup = new global::System.Collections.Generic.Dictionary<global::System.Type, int>(40)
            {
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDto[]), 0 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto[]), 1 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDto[]), 2 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto[]), 3 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto[]), 4 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto[]), 5 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyMemberDto[]), 6 },
                {typeof(Talvitec.Meta.Engine.Commons.Serialization.SerializationFormat), 7 },
                {typeof(Talvitec.Meta.Engine.Core.Auth.AuthTokenSettingsCompanion.Dto), 8 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDto), 9 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDto), 10 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto), 11 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDto), 12 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BundleKeyDto), 13 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDto), 14 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDto), 15 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDto), 16 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto), 17 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDto), 18 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDto), 19 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.EventDto), 20 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto), 21 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigDto), 22 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigPartDto), 23 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDto), 24 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto), 25 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDto), 26 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDto), 27 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDto), 28 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerSnapshotDto), 29 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDto), 30 },
                {typeof(Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionDto), 31 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyDataChangedNotificationDto), 32 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyDto), 33 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyInvitePlayerNotificationDto), 34 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyMemberDataChangedNotificationDto), 35 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyMemberDto), 36 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyMemberJoinedNotificationDto), 37 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyMemberLeaveNotificationDto), 38 },
                {typeof(Talvitec.Meta.Engine.Core.Lobby.LobbyOwnerChangedNotificationDto), 39 },
            };
        }

        /// <summary>
        /// Returns a new formatter typed as object, or null when t is not in the table. For
        /// example, typeof(BundleDto) finds 11 and yields a new BundleDtoFormatter,
        /// typeof(BundleDto[]) finds 1 and yields ArrayFormatter&lt;BundleDto&gt;, and
        /// typeof(List&lt;BundleDto&gt;) is not found and yields null. Nothing is cached here, so
        /// each call allocates a fresh instance, and a caller wanting one instance per type must
        /// keep it itself.
        /// </summary>
        internal static object GetFormatter(global::System.Type t)
        {
            int key;
            // TryGetValue throws ArgumentNullException for a null t; an unknown type returns null
            // before the switch runs.
            if (!lookup.TryGetValue(t, out key)) return null;

            // Numbers 0 to 6 give library array formatters, and 7 to 39 give per-type formatters,
            // in the same order as the table.
            switch (key)
            {
                case 0: return new global::MessagePack.Formatters.ArrayFormatter<Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDto>();
                case 1: return new global::MessagePack.Formatters.ArrayFormatter<Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDto>();
                case 2: return new global::MessagePack.Formatters.ArrayFormatter<Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDto>();
                case 3: return new global::MessagePack.Formatters.ArrayFormatter<Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDto>();
                case 4: return new global::MessagePack.Formatters.ArrayFormatter<Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDto>();
                case 5: return new global::MessagePack.Formatters.ArrayFormatter<Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDto>();
                case 6: return new global::MessagePack.Formatters.ArrayFormatter<Talvitec.Meta.Engine.Core.Lobby.LobbyMemberDto>();
                // Each per-type formatter is named by placing the target type's full namespace
                // under Talvitec.Meta.Engine.Core.MessagePack.Formatters and appending Formatter
                // to the type name.
                case 7: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Commons.Serialization.SerializationFormatFormatter();
                case 8: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Auth.AuthTokenSettingsCompanion_DtoFormatter();
                case 9: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Notifications.NotificationDtoFormatter();
                case 10: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.BlueprintDtoFormatter();
                case 11: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.BundleDtoFormatter();
                case 12: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.BundleEntryDtoFormatter();
                case 13: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.BundleKeyDtoFormatter();
                case 14: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueRemovedEventDtoFormatter();
                case 15: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.BundleValueSetEventDtoFormatter();
                case 16: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterCreatedEventDtoFormatter();
                case 17: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.CharacterDtoFormatter();
                case 18: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.CharactersCollectionDtoFormatter();
                case 19: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.CustomObjectDtoFormatter();
                case 20: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.EventDtoFormatter();
                case 21: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.EventEnvelopeDtoFormatter();
                case 22: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigDtoFormatter();
                case 23: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.GameConfigPartDtoFormatter();
                case 24: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.ItemCreatedEventDtoFormatter();
                case 25: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.ItemDtoFormatter();
                case 26: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.ItemRemovedEventDtoFormatter();
                case 27: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.ItemsCollectionDtoFormatter();
                case 28: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerBodyDtoFormatter();
                case 29: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.PlayerSnapshotDtoFormatter();
                case 30: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionBodyDtoFormatter();
                case 31: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Engine.Serialization.TransactionDtoFormatter();
                case 32: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyDataChangedNotificationDtoFormatter();
                case 33: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyDtoFormatter();
                case 34: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyInvitePlayerNotificationDtoFormatter();
                case 35: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyMemberDataChangedNotificationDtoFormatter();
                case 36: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyMemberDtoFormatter();
                case 37: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyMemberJoinedNotificationDtoFormatter();
                case 38: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyMemberLeaveNotificationDtoFormatter();
                case 39: return new Talvitec.Meta.Engine.Core.MessagePack.Formatters.Talvitec.Meta.Engine.Core.Lobby.LobbyOwnerChangedNotificationDtoFormatter();
                // Reached only when the table holds a number that has no case above, in which case
                // that type behaves as if it were not registered.
                default: return null;
            }
        }
    }
}
