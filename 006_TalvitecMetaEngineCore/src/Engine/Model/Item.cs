/*
 * Represents one item whose values live in its own bundle, with an optional blueprint that
 * supplies fallback values and tags. Reads check the item's bundle first and then the blueprint,
 * while writes and removals touch only the item's bundle. The item's own tags sit in that bundle
 * under a reserved key, as a sub-bundle numbered 0, 1, 2 with no gaps. Their union with the
 * blueprint's tags is cached until a tag change clears it. New and Restore bind the item's bundle
 * into an EventsContext under a path derived from the id, and Unbind releases that path.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;
using Talvitec.Meta.Engine.Core.Engine.EventSourcing;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class Item : IItem, IBundleValueProvider
    {
        /// <summary>
        /// Shared empty set used when an item has no tags at all; nothing may be added to it.
        /// </summary>
        private static readonly HashSet<Tag> EmptyTags = new HashSet<Tag>();

        /// <summary>
        /// Reserved key of the sub-bundle that holds the item's own tags.
        /// </summary>
        private static readonly BundleKey TagsKey = (BundleKey) "__tags";

        private readonly Bundle _data;

        public readonly Maybe<Blueprint> Blueprint;
        
        public readonly DateTime CreatedAt;

        public readonly ItemId Id;

        /// <summary>
        /// Null means stale, and PrepareTagsCache rebuilds the set on the next read.
        /// </summary>
        private HashSet<Tag> _tagsCache;

        private Item(ItemId id, DateTime createdAt, Maybe<Blueprint> blueprint, Bundle data)
        {
            Id = id;
            CreatedAt = createdAt;
            Blueprint = blueprint;
            _data = data;
        }

        public IEnumerable<Tag> Tags => GetTagsFromCache();

        [IndexerName("Value")]
        public BundleValue this[BundleKey key]
        {
            // Goes through TryGet, so a key found only in the blueprint is still returned; a key
            // found nowhere makes Get throw KeyNotFoundException.
            get => this.Get(key);
            // Writes only to the item's bundle, so a value set here hides the blueprint's value
            // for the same key.
            set => _data[key] = value;
        }

        public bool TryGet(BundleKey key, out BundleValue value)
        {
            if (_data.TryGet(key, out value))
                return true;

            if (Blueprint.TryGet(out var blueprintVal) && blueprintVal.TryGet(key, out value))
                return true;

            value = default;
            return false;
        }

        public bool Remove(BundleKey key)
        {
            return Remove(key, out var _);
        }

        /// <summary>
        /// Removes only the item's own value; if the blueprint has the key, reads return the
        /// blueprint's value afterwards.
        /// </summary>
        public bool Remove(BundleKey key, out BundleValue value)
        {
            return _data.Remove(key, out value);
        }

        /// <summary>
        /// Exposes just the item's own data, without the blueprint fallback.
        /// </summary>
        public IBundleValueProvider Self => _data;

        internal event OnItemTagAdded OnTagAdded;

        internal event OnItemTagRemoved OnTagRemoved;

        internal static Item New(EventsContext owner, ItemId id, DateTime now, Maybe<Blueprint> blueprint)
        {
            var bundle = new Bundle();
            var item = new Item(id, now, blueprint, bundle);
            // Binds the bundle rather than the item, so events reach the item's data under the
            // id's path.
            owner.Bind(GetEventPathPart(id), bundle);
            return item;
        }

        internal void Unbind(EventsContext owner)
        {
            owner.Unbind(GetEventPathPart(Id));
        }

        internal static Item Restore(EventsContext owner, GameConfig gameConfig, ItemSnapshot snapshot)
        {
            var id = snapshot.Id;
            var createdAt = snapshot.CreatedAt;
            // Rebuilds the bundle from the snapshot data before binding it, as New does with a
            // fresh bundle.
            var bundle = new Bundle(snapshot.Data);
            var epp = GetEventPathPart(id);
            owner.Bind(epp, bundle);
            if (snapshot.BlueprintId.TryGet(out var blueprintId))
            {
                // The blueprint is looked up in the current config, so the item gets whatever that
                // config holds for the stored id.
                var blueprintMaybe = gameConfig.Blueprints.FindById(blueprintId);
                return new Item(id, createdAt, blueprintMaybe, bundle);
            }

            return new Item(id, createdAt, Maybe<Blueprint>.None, bundle);
        }

        public void AddTag(Tag tag)
        {
            Ensure.NotNull(tag, nameof(tag));
            if (!_data.TryGetAsBundle(TagsKey, out var tags))
            {
                tags = new Bundle();
                _data[TagsKey] = tags;
            }

            // Walks keys 0, 1, 2 until the first gap, where the new tag goes; a match on the way
            // means the tag is already there and nothing changes.
            var tagsBundleKey = 0;
            while (tags.TryGet((BundleKey) tagsBundleKey, out var tagVal))
            {
                if (tagVal.AsTag().Equals(tag))
                    return;
                tagsBundleKey++;
            }

            tags[(BundleKey) tagsBundleKey] = tag;
            // Clears the cache so the next read includes the new tag.
            _tagsCache = null;
            OnTagAdded?.Invoke(tag, this);
        }

        public void RemoveTag(Tag tag)
        {
            Ensure.NotNull(tag, nameof(tag));
            if (!_data.TryGetAsBundle(TagsKey, out var tags))
                return;
            var tagsBundleKey = 0;
            var tagKeyWhichShouldBeRemoved = -1;
            // Scans all numbered tags, remembering the matching index, and leaves tagsBundleKey
            // equal to the tag count.
            while (tags.TryGetAsTag((BundleKey) tagsBundleKey, out var tagVal))
            {
                if (tagVal.Equals(tag))
                    tagKeyWhichShouldBeRemoved = tagsBundleKey;
                tagsBundleKey++;
            }

            if (tagKeyWhichShouldBeRemoved == -1)
                return;
            // tagsBundleKey now points at the last tag, which is moved into the freed slot to keep
            // the numbering without gaps. With 0:a, 1:b, 2:c, removing a gives 0:c, 1:b.
            tagsBundleKey--;
            if (tagKeyWhichShouldBeRemoved != tagsBundleKey && tagsBundleKey > 0)
            {
                tags[(BundleKey) tagKeyWhichShouldBeRemoved] = tags[(BundleKey) tagsBundleKey];
                tags.Remove((BundleKey) tagsBundleKey);
            }
            else
            {
                tags.Remove((BundleKey) tagKeyWhichShouldBeRemoved);
            }

            // When the blueprint still carries the tag, the item keeps it in effect, so the cache
            // stays valid and no removal event is raised.
            if (Blueprint.TryGet(out var blueprint) && blueprint.HasTag(tag))
                return;
            _tagsCache = null;
            OnTagRemoved?.Invoke(tag, this);
        }

        public bool HasTag(Tag tag)
        {
            // Checks the item's own tags and the blueprint's tags through the merged cache.
            PrepareTagsCache();
            return _tagsCache.Contains(tag);
        }

        public ItemSnapshot CreateSnapshot()
        {
            // Stores only the blueprint's id, not the blueprint; Restore looks it up again.
            return new ItemSnapshot(Id, CreatedAt, Blueprint.Map(a => a.Id), _data.CreateSnapshot());
        }

        private IEnumerable<Tag> GetTagsFromCache()
        {
            PrepareTagsCache();
            return _tagsCache;
        }

        private void PrepareTagsCache()
        {
            // Builds into a local and assigns the field once, at the end.
            var tagsCache = _tagsCache;
            if (tagsCache != null)
                return;
            if (_data.TryGet(TagsKey, out var tagsCollection))
                foreach (var bundleEntry in tagsCollection.AsBundle())
                {
                    var tag = bundleEntry.Value.AsTag();
                    if (tagsCache == null)
                        tagsCache = new HashSet<Tag>();
                    tagsCache.Add(tag);
                }

            if (Blueprint.TryGet(out var blueprint))
            {
                if (tagsCache == null)
                    tagsCache = new HashSet<Tag>();
                foreach (var blueprintTag in blueprint.Tags)
                    tagsCache.Add(blueprintTag);
            }

            // Falls back to the shared empty set, so later calls find a non-null cache and skip
            // the rebuild.
            _tagsCache = tagsCache ?? EmptyTags;
        }

        private static EventPathPart GetEventPathPart(ItemId id)
        {
            // Symbol ids get a text path that wraps the symbol, and index ids use the number
            // directly.
            if (!id.IsIndexKey)
                return EventPathPart.ValueOf("item_id(" + id.SymbolKey + ")");
            return EventPathPart.ValueOf(id.IndexKey);
        }
    }
}
