/*
 * Rebuilds domain objects from the MessagePack DTOs: transactions and their events, player
 * snapshots with characters and items, bundle snapshots, game configs with their blueprints, and
 * custom objects. Each builder calls narrower ones, and bundle entries end in CreateBundleKey and
 * CreateBundleValueFromEntry, which read back the slot layout written by BundleValueToDtoVisitor.
 * An optional interned-string array is passed from game-config DTOs into blueprints and their
 * bundles so interned indexes can be resolved; the player and transaction paths pass none. Where
 * an id can be numeric or string, a non-blank string wins.
 */
using System;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Model;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    /// <summary>
    /// Converts DTO to the corresponding domain model
    /// </summary>
    public static class DtoToModelConverter
    {
        /// <summary>
        /// Returned for every null or empty event array, so callers may receive this same shared
        /// instance.
        /// </summary>
        private static readonly IReadOnlyCollection<EventEnvelope> EmptyEvents = Array.Empty<EventEnvelope>();
        /// <summary>
        /// The same set instance is handed to every blueprint that has neither literal nor interned
        /// tags.
        /// </summary>
        private static readonly HashSet<Tag> EmptyTags = new HashSet<Tag>(0);

        public static Transaction CreateTransaction(TransactionDto dto)
        {
            // Every event in the body is stamped with the transaction's CreatedAt, since event
            // DTOs carry no time of their own.
            return new Transaction(
                id: new TransactionId(dto.Id),
                name: dto.Name,
                createdAt: dto.CreatedAt,
                gameConfigVersion: new Model.Version(dto.GameConfigVersion),
                playerVersion: new Model.Version(dto.PlayerVersion),
                GetEventsFromTransactionBodyDto(dto.CreatedAt, dto.Body));
        }

        public static IReadOnlyCollection<EventEnvelope> GetEventsFromTransactionBodyDto(DateTime transactionDateTime, TransactionBodyDto dto)
        {
            return GetEventsFromDto(transactionDateTime, dto.Events);
        }

        public static IReadOnlyCollection<EventEnvelope> GetEventsFromDto(DateTime transactionDateTime, EventEnvelopeDto[]? dto)
        {
            // Null and empty arrays both yield the shared EmptyEvents; otherwise envelopes keep
            // the DTO order.
            if (dto == null || dto.Length == 0)
            {
                return EmptyEvents;
            }

            var result = new EventEnvelope[dto.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = CreateEventEnvelope(transactionDateTime, dto[i]);
            }

            return result;
        }

        public static BundleKey CreateBundleKey(BundleKeyDto dto)
        {
            // A whitespace-only SymbolKey counts as absent here, so " " with IndexKey 3 gives
            // index key 3.
            if (!string.IsNullOrWhiteSpace(dto.SymbolKey))
            {
                return BundleKey.ValueOf(dto.SymbolKey!);
            }

            return BundleKey.ValueOf(dto.IndexKey);
        }

        public static BundleKey CreateBundleKey(BundleEntryDto dto, string[]? internedStrings = null)
        {
            // Unlike the BundleKeyDto overload this checks only for null or empty, so a
            // whitespace-only symbol is kept as a symbol key.
            if (!string.IsNullOrEmpty(dto.SymbolKey))
            {
                return BundleKey.ValueOf(dto.SymbolKey!);
            }

            // Tried after the literal symbol: an interned index is resolved through the given
            // array; with neither set, a missing IndexKey falls back to index 0.
            if (dto.InternedSymbolKeyIdx != null)
            {
                return BundleKey.ValueOf(internedStrings?[dto.InternedSymbolKeyIdx!.Value]!);
            }

            return BundleKey.ValueOf(dto.IndexKey.GetValueOrDefault());
        }

        /// <summary>
        /// If the deserialized object is not IDtoToModel, it is returned as it was serialized.
        /// Format is not consulted here.
        /// </summary>
        public static object? CreateCustomObject(CustomObjectDto dto, ISerializer serializer, ITypeRegistry typeRegistry)
        {
            // Type and Bytes are required; the registry maps the stored serialization name back to
            // a CLR type before deserializing.
            var type = typeRegistry.GetTypeBySerializationName(dto.Type!);
            var customObject = serializer.Deserialize(type, dto.Bytes!);
            return customObject is IDtoToModel innerCustomObjectDtoModelDto ? innerCustomObjectDtoModelDto.ToModel() : customObject;
        }

        private static EventEnvelope CreateEventEnvelope(DateTime transactionDateTime, EventEnvelopeDto dto)
        {
            // The path string is parsed first, then the event payload is rebuilt with the
            // transaction time passed through.
            var path = EventPath.Parse(dto.Path);
            var evnt = CreateEventFromDto(transactionDateTime, dto.Event);
            return new EventEnvelope(path, evnt);
        }

        private static IEvent CreateEventFromDto(DateTime transactionDateTime, EventDto dto)
        {
            // Payload slots are tested in a fixed order and the first non-null one wins, so any
            // other slots filled in the same DTO are ignored.
            if (dto.BundleValueSet != null)
            {
                return CreateBundleValueSetEvent(dto.BundleValueSet);
            }

            if (dto.BundleValueRemoved != null)
            {
                return CreateBundleValueRemoved(dto.BundleValueRemoved);
            }

            if (dto.ItemCreated != null)
            {
                return CreateItemCreated(transactionDateTime, dto.ItemCreated);
            }

            if (dto.ItemRemoved != null)
            {
                return CreateItemRemoved(dto.ItemRemoved);
            }

            // Checked after ItemRemoved even though its serialized key is lower.
            if (dto.CharacterCreated != null)
            {
                return CreateCharacterCreated(transactionDateTime, dto.CharacterCreated);
            }

            // Reached when all five payload slots are null.
            throw new MetaEngineException("Unexpected event was found.");
        }

        private static IEvent CreateCharacterCreated(DateTime transactionDateTime, CharacterCreatedEventDto dto)
        {
            // Creation time comes from the enclosing transaction.
            var characterId = string.IsNullOrWhiteSpace(dto.CharacterStringId)
                ? CharacterId.ValueOf(dto.CharacterIntId)
                : CharacterId.ValueOf(dto.CharacterStringId!);

            return new CharacterCreatedEvent(characterId, transactionDateTime);
        }

        private static IEvent CreateItemCreated(DateTime transactionDateTime, ItemCreatedEventDto dto)
        {
            var id = string.IsNullOrWhiteSpace(dto.ItemStringId)
                ? ItemId.ValueOf(dto.ItemIntId)
                : ItemId.ValueOf(dto.ItemStringId!);

            // A null or blank blueprint id becomes None rather than an id.
            var blueprintId = string.IsNullOrWhiteSpace(dto.ItemBlueprintId)
                ? Maybe.None<BlueprintId>()
                : Maybe.Some(BlueprintId.ValueOf(dto.ItemBlueprintId!));

            return new ItemCreatedEvent(id, transactionDateTime, blueprintId);
        }

        private static IEvent CreateItemRemoved(ItemRemovedEventDto dto)
        {
            var id = string.IsNullOrWhiteSpace(dto.ItemStringId)
                ? ItemId.ValueOf(dto.ItemIntId)
                : ItemId.ValueOf(dto.ItemStringId!);

            return new ItemRemovedEvent(id);
        }

        private static IEvent CreateBundleValueRemoved(BundleValueRemovedEventDto dto)
        {
            // Example: SymbolKey null and IndexKey 5 give index key 5; SymbolKey "gold" gives that
            // symbol key regardless of IndexKey.
            return new BundleValueRemovedEvent(string.IsNullOrWhiteSpace(dto.SymbolKey)
                ? BundleKey.ValueOf(dto.IndexKey)
                : BundleKey.ValueOf(dto.SymbolKey!));
        }

        private static IEvent CreateBundleValueSetEvent(BundleValueSetEventDto dto)
        {
            var entry = dto.Entry!;
            // The value is built before the key, so a bad value type throws before a missing key
            // is noticed; no interned array is passed, so only literal strings and symbol keys are
            // read here.
            var value = CreateBundleValueFromEntry(entry);
            // With no symbol key an IndexKey is required; a missing one throws
            // InvalidOperationException instead of defaulting to 0.
            var bundleKey = string.IsNullOrEmpty(entry.SymbolKey)
                ? BundleKey.ValueOf(entry.IndexKey ?? throw new InvalidOperationException("Key is not specified"))
                : BundleKey.ValueOf(entry.SymbolKey!);

            return new BundleSetValueEvent(bundleKey, value);
        }

        public static BundleValue CreateBundleValueFromEntry(BundleEntryDto entry, string[]? internedStrings = null)
        {
            // Each branch returns a raw value that converts implicitly to BundleValue, reversing
            // the slot chosen by the visitor for that ValueType.
            switch (entry.ValueType)
            {
                case EntryValueType.Int:
                    // Stored as 64-bit, narrowed back to int; an absent slot reads as 0.
                    return (int)entry.NumericPlaceholder.GetValueOrDefault();
                case EntryValueType.String:
                    // A literal StringPlaceholder wins; otherwise the interned index is looked up
                    // in the given array.
                    return entry.StringPlaceholder ?? internedStrings?[entry.InternedStringPlaceholderIdx ?? -1];
                case EntryValueType.Long:
                    return entry.NumericPlaceholder.GetValueOrDefault();
                case EntryValueType.Double:
                    // Reinterprets the stored bits, the reverse of DoubleToInt64Bits in the
                    // visitor.
                    return BitConverter.Int64BitsToDouble(entry.NumericPlaceholder.GetValueOrDefault());
                case EntryValueType.Bool:
                    // Only exactly 1 is true; the null slot the visitor leaves for false compares
                    // unequal and gives false.
                    return entry.NumericPlaceholder == 1;
                case EntryValueType.DateTime:
                    // Ticks are restored with UTC kind, matching the visitor's rule that only UTC
                    // values are written.
                    return new DateTime(entry.NumericPlaceholder.GetValueOrDefault(), DateTimeKind.Utc);
                case EntryValueType.TimeSpan:
                    return new TimeSpan(entry.NumericPlaceholder.GetValueOrDefault());
                case EntryValueType.Tag:
                    return Tag.ValueOf(entry.StringPlaceholder!);
                case EntryValueType.BlueprintId:
                    return BlueprintId.ValueOf(entry.StringPlaceholder!);
                case EntryValueType.BundleSnapshot:
                    // Nested bundles are decoded recursively with the same interned array.
                    return CreateBundleSnapshot(entry.BundlePlaceholder!, internedStrings);
                default:
                    if (entry.ValueType == EntryValueType.ItemId)
                    {
                        // A null StringPlaceholder selects the numeric id, for example
                        // NumericPlaceholder 42 gives item 42; a string, even an empty one,
                        // selects the string id.
                        var id = entry.StringPlaceholder == null
                            ? ItemId.ValueOf((int)entry.NumericPlaceholder.GetValueOrDefault())
                            : ItemId.ValueOf(entry.StringPlaceholder);

                        return id!;
                    }

                    // Any other ValueType throws, naming the value found.
                    throw new MetaEngineException($"Unexpected value type (value_type={entry.ValueType})");
            }
        }

        public static BundleSnapshot CreateBundleSnapshot(BundleDto dto, string[]? internedStrings = null)
        {
            // A null DTO is tolerated here and, like a null or empty entry array, yields the
            // shared BundleSnapshot.Empty.
            var entries = dto?.Entries;
            if (entries == null || entries.Length == 0)
            {
                return BundleSnapshot.Empty;
            }

            // Keys are compared with BundleKeyComparer; the indexer assignment means a later entry
            // with the same key replaces an earlier one.
            var data = new Dictionary<BundleKey, BundleValue>(entries.Length, BundleKeyComparer.Instance);
            for (var i = 0; i < entries.Length; i++)
            {
                var entry = entries[i];
                var key = CreateBundleKey(entry, internedStrings);
                var value = CreateBundleValueFromEntry(entry, internedStrings);
                data[key] = value;
            }

            return new BundleSnapshot(data, false);
        }

        public static Versioned<PlayerSnapshot> CreateVersionedPlayerSnapshot(PlayerSnapshotDto dto)
        {
            // The config version goes into the snapshot itself while the player version wraps it
            // in Versioned.
            var gameConfigVersion = new Model.Version(dto.GameConfigVersion);
            var playerVersion = new Model.Version(dto.PlayerVersion);

            return new Versioned<PlayerSnapshot>(
                CreatePlayerSnapshotFromDto(gameConfigVersion, dto.PlayerBody!),
                playerVersion
            );
        }

        public static PlayerSnapshot CreatePlayerSnapshotFromDto(Model.Version gameConfigVersion, PlayerBodyDto bodyDto)
        {
            // The internals bundle is read without an interned array; Characters and Items must be
            // present.
            return new PlayerSnapshot(
                new PlayerId(bodyDto.PlayerId),
                gameConfigVersion,
                CreateBundleSnapshot(bodyDto.Internals),
                CreateCharactersCollectionSnapshot(bodyDto.Characters!),
                CreateItemsCollectionSnapshot(bodyDto.Items!)
            );
        }

        private static CharactersCollectionSnapshot CreateCharactersCollectionSnapshot(CharactersCollectionDto dto)
        {
            var entries = dto.Characters;
            if (entries == null || entries.Length == 0)
            {
                return CharactersCollectionSnapshot.Empty;
            }

            // Add throws on a duplicate character id, unlike bundle entries where the last
            // duplicate wins.
            var data = new Dictionary<CharacterId, CharacterSnapshot>(entries.Length);

            foreach (var entryDto in entries)
            {
                var snapshot = CreateCharacterSnapshot(entryDto);
                data.Add(snapshot.Id, snapshot);
            }

            return new CharactersCollectionSnapshot(data);
        }

        private static CharacterSnapshot CreateCharacterSnapshot(CharacterDto dto)
        {
            // A non-blank string id wins over the numeric id.
            var id = string.IsNullOrWhiteSpace(dto.CharacterStringId)
                ? CharacterId.ValueOf(dto.CharacterIntId)
                : CharacterId.ValueOf(dto.CharacterStringId!);

            return new CharacterSnapshot(
                id,
                dto.CreatedAt,
                CreateBundleSnapshot(dto.Data!),
                CreateItemsCollectionSnapshot(dto.Items!)
            );
        }

        private static ItemsCollectionSnapshot CreateItemsCollectionSnapshot(ItemsCollectionDto dto)
        {
            var entries = dto.Items;
            if (entries == null || entries.Length == 0)
            {
                return ItemsCollectionSnapshot.Empty;
            }

            // Add throws on a duplicate item id.
            var data = new Dictionary<ItemId, ItemSnapshot>(entries.Length);

            foreach (var entryDto in entries)
            {
                var snapshot = CreateItemSnapshot(entryDto);
                data.Add(snapshot.Id, snapshot);
            }

            return new ItemsCollectionSnapshot(data);
        }

        private static ItemSnapshot CreateItemSnapshot(ItemDto dto)
        {
            var id = string.IsNullOrWhiteSpace(dto.ItemStringId)
                ? ItemId.ValueOf(dto.ItemIntId)
                : ItemId.ValueOf(dto.ItemStringId!);

            // A null or blank blueprint id becomes None.
            var blueprintId = string.IsNullOrWhiteSpace(dto.BlueprintId)
                ? Maybe.None<BlueprintId>()
                : Maybe.Some(BlueprintId.ValueOf(dto.BlueprintId!));

            return new ItemSnapshot(
                id,
                dto.CreatedAt,
                blueprintId,
                CreateBundleSnapshot(dto.ItemData!)
            );
        }

        public static GameConfig CreateGameConfig(GameConfigDto dto)
        {
            var i = 0;
            // Blueprints must be present; the array is filled in DTO order and each blueprint
            // shares the config's interned-string array.
            var blueprints = new Blueprint[dto.Blueprints!.Length];
            foreach (var blueprintDto in dto.Blueprints!)
            {
                blueprints[i++] = CreateBlueprint(blueprintDto, dto.InternedStrings);
            }

            return new GameConfig(new BlueprintsCollection(blueprints));
        }

        public static GameConfigPart CreateGameConfigPart(string partName, GameConfigPartDto dto)
        {
            var i = 0;
            // Same construction as CreateGameConfig, with the collection then labelled by
            // partName.
            var blueprints = new Blueprint[dto.Blueprints!.Length];
            foreach (var blueprintDto in dto.Blueprints!)
            {
                blueprints[i++] = CreateBlueprint(blueprintDto, dto.InternedStrings);
            }

            var collection = new BlueprintsCollection(blueprints);

            return new GameConfigPart(partName, collection);
        }

        public static Blueprint CreateBlueprint(BlueprintDto dto, string[]? internedStrings = null)
        {
            // A literal Id wins; otherwise InternedIdIdx is looked up, with -1 used when it is
            // absent.
            var id = BlueprintId.ValueOf(dto.Id ?? internedStrings?[dto.InternedIdIdx.GetValueOrDefault(-1)]);
            HashSet<Tag> tags;
            // Literal Tags take precedence over InternedTagsIdx; duplicates collapse in the set.
            if (dto.Tags != null)
            {
                tags = new HashSet<Tag>(dto.Tags.Length);
                foreach (var tag in dto.Tags)
                {
                    tags.Add(Tag.ValueOf(tag));
                }
            }
            else if (dto.InternedTagsIdx != null)
            {
                tags = new HashSet<Tag>(dto.InternedTagsIdx.Length);
                foreach (var tagIdx in dto.InternedTagsIdx)
                {
                    tags.Add(Tag.ValueOf(internedStrings?[tagIdx]!));
                }
            }
            else
            {
                tags = EmptyTags;
            }

            // Data always becomes element 0 and DataList follows in order, so a DataList of length
            // 2 gives dataListCount 3 and the list [Data, DataList[0], DataList[1]].
            var dataListCount = 1 + (dto.DataList?.Length ?? 0);
            var dataList = new List<BundleSnapshot>(dataListCount)
            {
                CreateBundleSnapshot(dto.Data!, internedStrings)
            };
            for (var i = 1; i < dataListCount; i++)
            {
                dataList.Add(CreateBundleSnapshot(dto.DataList![i - 1], internedStrings));
            }

            return new Blueprint(id, dataList, tags);
        }
    }
}
