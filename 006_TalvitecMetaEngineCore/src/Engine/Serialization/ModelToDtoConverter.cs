/*
 * Converts engine model objects (transactions, player snapshots, bundles, blueprints and game
 * configs) into MessagePack DTOs by walking them top-down. Transactions become event envelopes
 * through EventToDtoVisitor, and players become bundles, characters and items. Every bundle entry
 * is built by a BundleValueToDtoVisitor, and its key is attached afterwards. Only game configs may
 * intern strings: each call creates one InternedStrings table and threads it, with a matching
 * interning value converter, through every blueprint and bundle, then stores the table's contents
 * once all blueprints are done. Overloads without these arguments use the non-interning converter
 * and a null table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons.Serialization;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;
using Talvitec.Meta.Engine.Core.Engine.Model;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    public static class ModelToDtoConverter
    {
        /// <summary>
        /// Unwraps the transaction's id and version values into plain fields and builds the body
        /// from transaction.Events.
        /// </summary>
        public static TransactionDto CreateTransactionDto(Transaction transaction)
        {
            return new TransactionDto
            {
                Id = transaction.Id.Value,
                Name = transaction.Name,
                CreatedAt = transaction.CreatedAt,
                PlayerVersion = transaction.PlayerVersion.Value,
                GameConfigVersion = transaction.GameConfigVersion.Value,
                Body = CreateTransactionBodyDto(transaction)
            };
        }

        public static TransactionBodyDto CreateTransactionBodyDto(Transaction transaction)
        {
            return new TransactionBodyDto
            {
                Events = CreateEventsDto(transaction.Events),
            };
        }

        public static EventEnvelopeDto[] CreateEventsDto(IReadOnlyCollection<EventEnvelope> events)
        {
            // The array is sized from Count and filled in enumeration order, so envelope order
            // matches event order; this relies on Count equalling the number of enumerated events.
            var eventsDto = new EventEnvelopeDto[events.Count];

            var idx = 0;

            foreach (var e in events)
            {
                eventsDto[idx] = new EventEnvelopeDto
                {
                    Path = e.Path.ToString(),
                    Event = e.Event.Accept(EventToDtoVisitor.Instance)
                };

                idx++;
            }

            return eventsDto;
        }

        public static PlayerSnapshotDto CreatePlayerSnapshotDto(
            Versioned<PlayerSnapshot> versionedPlayer)
        {
            PlayerSnapshot player = versionedPlayer.Value;

            // PlayerVersion comes from the Versioned wrapper, while GameConfigVersion comes from
            // the snapshot itself.
            return new PlayerSnapshotDto
            {
                GameConfigVersion = player.GameConfigVersion.Value,
                PlayerVersion = versionedPlayer.Version.Value,
                PlayerBody = CreatePlayerBodyDto(player),
            };
        }

        public static PlayerBodyDto CreatePlayerBodyDto(PlayerSnapshot player)
        {
            return new PlayerBodyDto
            {
                PlayerId = player.Id.Value,
                Internals = CreateBundleSnapshotDto(player.Internals),
                Characters = CreateCharactersSnapshotDto(player.Characters),
                Items = CreateItemsSnapshotDto(player.Items),
            };
        }

        private static ItemsCollectionDto CreateItemsSnapshotDto(ItemsCollectionSnapshot itemsCollection)
        {
            // An empty collection yields an empty array rather than null, unlike an empty bundle.
            var itemsDto = new ItemDto[itemsCollection.Count];

            var idx = 0;

            foreach (var itemSnapshot in itemsCollection)
            {
                itemsDto[idx] = CreateItemSnapshotDto(itemSnapshot);
                idx++;
            }

            return new ItemsCollectionDto
            {
                Items = itemsDto
            };
        }

        private static ItemDto CreateItemSnapshotDto(ItemSnapshot item)
        {
            var itemDto = new ItemDto();

            if (item.Id.IsIndexKey)
            {
                itemDto.ItemIntId = item.Id.IndexKey;
            }
            else
            {
                itemDto.ItemStringId = item.Id.SymbolKey;
            }

            // An item without a blueprint leaves BlueprintId null.
            if (item.BlueprintId.TryGet(out var blueprintId))
            {
                itemDto.BlueprintId = blueprintId.Value;
            }

            itemDto.CreatedAt = item.CreatedAt;
            // Item data takes the non-interning path, so it never points into a string table; an
            // empty bundle gives null here.
            itemDto.ItemData = CreateBundleSnapshotDto(item.Data);

            return itemDto;
        }

        private static CharactersCollectionDto CreateCharactersSnapshotDto(
            CharactersCollectionSnapshot charactersCollection)
        {
            var charactersDto = new CharacterDto[charactersCollection.Count];

            var idx = 0;

            foreach (var characterSnapshot in charactersCollection)
            {
                charactersDto[idx] = CreateCharacterSnapshotDto(characterSnapshot);
                idx++;
            }

            return new CharactersCollectionDto
            {
                Characters = charactersDto
            };
        }

        private static CharacterDto CreateCharacterSnapshotDto(CharacterSnapshot character)
        {
            var characterDto = new CharacterDto();

            if (character.Id.IsIndexKey)
            {
                characterDto.CharacterIntId = character.Id.IndexKey;
            }
            else
            {
                characterDto.CharacterStringId = character.Id.SymbolKey;
            }

            characterDto.CreatedAt = character.CreatedAt;
            characterDto.Data = CreateBundleSnapshotDto(character.Data);
            // Each character carries its own item collection, converted by the same routine as the
            // player's items.
            characterDto.Items = CreateItemsSnapshotDto(character.Items);

            return characterDto;
        }

        public static BundleDto CreateBundleSnapshotDto(BundleSnapshot bundle)
        {
            // Entry point for player-side bundles, always without interning.
            return CreateBundleSnapshotDto(bundle, BundleValueToDtoVisitor.WithoutStringsInterning, null);
        }

        internal static BundleDto CreateBundleSnapshotDto(
            BundleSnapshot bundle,
            BundleValueToDtoVisitor bundleValueConverter,
            InternedStrings? internedStrings)
        {
            // An empty bundle becomes null rather than a DTO with an empty Entries array, so a
            // null bundle DTO stands for an empty bundle.
            if (bundle.EntriesCount == 0)
            {
                return null;
            }

            var entries = new BundleEntryDto[bundle.EntriesCount];

            var idx = 0;

            foreach (var keyValuePair in bundle)
            {
                entries[idx] = CreateBundleEntryDto(keyValuePair, bundleValueConverter, internedStrings);
                idx++;
            }

            return new BundleDto
            {
                Entries = entries
            };
        }

        public static BundleKeyDto CreateBundleKeyDto(BundleKey key)
        {
            var bundleKeyDto = new BundleKeyDto();

            if (key.IsIndexKey)
            {
                bundleKeyDto.IndexKey = key.IndexKey;
            }
            else
            {
                bundleKeyDto.SymbolKey = key.SymbolKey;
            }

            return bundleKeyDto;
        }

        public static BundleEntryDto CreateBundleEntryDto(KeyValuePair<BundleKey, BundleValue> kv)
        {
            return CreateBundleEntryDto(kv, BundleValueToDtoVisitor.WithoutStringsInterning, null);
        }

        public static BundleEntryDto CreateBundleEntryDto(BundleValue value)
        {
            return value.Accept(BundleValueToDtoVisitor.WithoutStringsInterning);
        }

        private static BundleEntryDto CreateBundleEntryDto(
            KeyValuePair<BundleKey, BundleValue> kv,
            BundleValueToDtoVisitor bundleValueConverter,
            InternedStrings? internedStrings)
        {
            var key = kv.Key;

            // The value converter creates the entry DTO, and the key is set on that object
            // afterwards; with interning, any strings inside the value are interned before the key
            // is.
            var value = kv.Value.Accept(bundleValueConverter);

            // Integer keys are never interned; only symbol keys go into the table, and only when a
            // table is given.
            if (key.IsIndexKey)
            {
                value.IndexKey = key.IndexKey;
            }
            else
            {
                if (internedStrings == null)
                {
                    value.SymbolKey = key.SymbolKey;
                }
                else
                {
                    // Intern returns the stored index for a repeated string, or appends the new
                    // string and returns its position: within one table the first new string gets
                    // 0, the next new one 1, and a repeat reuses its earlier number.
                    // InternedStrings is a struct, but its dictionary and list are reference
                    // fields, so the copy taken through Value writes into the same shared table.
                    value.InternedSymbolKeyIdx = internedStrings.Value.Intern(key.SymbolKey);
                }
            }

            return value;
        }

        public static CustomObjectDto CreateCustomObjectDto(ISerializer serializer,
                                                      ITypeRegistry typeRegistry, object obj)
        {                                                                           
            // Objects implementing IModelToDto are swapped for their DTO before serialization, and
            // anything else is serialized as it is; the type name is then taken from the runtime
            // type of whatever is serialized.
            var dto = obj is IModelToDto converter ? converter.ToDto() : obj;

            Type type = dto.GetType();

            var serializedBundleValue = serializer.SerializeToByteArray(type, dto);

            // The serializer's format and the registry's name for the type are stored beside the
            // bytes.
            return new CustomObjectDto
            {
                Format = serializer.SerializationFormat,
                Type = typeRegistry.GetSerializationNameOfType(type),
                Bytes = serializedBundleValue
            };
        }

        public static GameConfigDto CreateGameConfigDto(GameConfig gameConfig, bool internStrings = true)
        {
            // Each call gets its own table, shared by every blueprint in this config; with
            // internStrings false there is no table at all.
            var internedStrings = internStrings ? new InternedStrings() : (InternedStrings?)null;

            // The value converter has to match the table: the interning converter is bound to this
            // same table, and the plain converter is used when interning is off.
            var bundleValueConverter = internedStrings == null ? 
                BundleValueToDtoVisitor.WithoutStringsInterning : BundleValueToDtoVisitor.WithStringsInterning(internedStrings.Value);

            var idx = 0;
            var blueprintDtos = new BlueprintDto[gameConfig.Blueprints.Count];

            foreach (var blueprint in gameConfig.Blueprints)
            {
                // Blueprints are converted in enumeration order, and the table's indexes follow
                // that order.
                blueprintDtos[idx++] = CreateBlueprintDto(blueprint, bundleValueConverter, internedStrings);
            }

            // ToArray runs only after every blueprint has been converted, so the table is
            // complete; without interning, InternedStrings stays null.
            return new GameConfigDto
            {
                Blueprints = blueprintDtos,
                InternedStrings = internedStrings?.ToArray()
            };
        }

        public static GameConfigPartDto CreateGameConfigPartDto(GameConfigPart gameConfig, bool internStrings = true)
        {
            // Same steps as for a full config, with a fresh table for each call.
            var internedStrings = internStrings ? new InternedStrings() : (InternedStrings?)null;

            var bundleValueConverter = internedStrings == null ?
                BundleValueToDtoVisitor.WithoutStringsInterning : BundleValueToDtoVisitor.WithStringsInterning(internedStrings.Value);

            var idx = 0;
            var blueprintDtos = new BlueprintDto[gameConfig.Blueprints.Count];

            foreach (var blueprint in gameConfig.Blueprints)
            {
                blueprintDtos[idx++] = CreateBlueprintDto(blueprint, bundleValueConverter, internedStrings);
            }

            return new GameConfigPartDto
            {
                Blueprints = blueprintDtos,
                InternedStrings = internedStrings?.ToArray()
            };
        }

        public static BlueprintDto CreateBlueprintDto(Blueprint blueprint)
        {
            // Public overload without interning, so Id and Tags are written as plain strings.
            return CreateBlueprintDto(blueprint, BundleValueToDtoVisitor.WithoutStringsInterning, null);
        }

        private static BlueprintDto CreateBlueprintDto(
            Blueprint blueprint, 
            BundleValueToDtoVisitor bundleValueConverter, InternedStrings? internedStrings)
        {
            var blueprintDto = new BlueprintDto();

            // The id and tags are written either as plain strings or as table indexes, never both.
            if (internedStrings == null)
            {
                blueprintDto.Id = blueprint.Id.Value;
                // Tags stays null when there are no tags, rather than holding an empty array.
                if (blueprint.Tags.Any())
                {
                    blueprintDto.Tags = blueprint.Tags.Select(t => t.Value).ToArray();
                }
            }
            else
            {
                // The id is interned before the tags and data, so the first blueprint of a config
                // always gets InternedIdIdx 0.
                blueprintDto.InternedIdIdx = internedStrings.Value.Intern(blueprint.Id.Value);

                if (blueprint.Tags.Any())
                {
                    blueprintDto.InternedTagsIdx = blueprint.Tags.Select(t => internedStrings.Value.Intern(t.Value)).ToArray();
                }
            }

            // The first bundle goes to Data and any later ones to DataList; a list of three
            // bundles gives Data plus a two-element DataList, and an empty list leaves both null.
            if (blueprint.DataList.Count > 0)
            {
                blueprintDto.Data = CreateBundleSnapshotDto(blueprint.DataList[0], bundleValueConverter, internedStrings);
            }

            if (blueprint.DataList.Count > 1)
            {
                blueprintDto.DataList = blueprint.DataList.Skip(1).Select(bundle =>
                    CreateBundleSnapshotDto(bundle, bundleValueConverter, internedStrings)).ToArray();
            }

            return blueprintDto;
        }
    }
}
