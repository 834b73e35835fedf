/*
 * Pairs a blueprint id and a tag set with one or more bundle snapshots; TryGet reads only the
 * first snapshot, while DataList exposes the full list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
	public sealed class Blueprint : IBundleValueProvider
	{
		private readonly IReadOnlyList<BundleSnapshot> _attributes;

		private readonly HashSet<Tag> _tags;

		public readonly BlueprintId Id;

		public IEnumerable<Tag> Tags => _tags;

		/// <summary>
		/// Data and TryGet both index element 0, so a blueprint built from an empty list has no
		/// first snapshot to return.
		/// </summary>
		public BundleSnapshot Data => _attributes[0];

		public IReadOnlyList<BundleSnapshot> DataList => _attributes;

		public BundleValue this[BundleKey key] => BundleValueProviderCompanion.Get(this, key);

		public Blueprint(BlueprintId id, BundleSnapshot attributes, HashSet<Tag> tags)
		{
			Id = id;
			_attributes = new BundleSnapshot[1] { attributes };
			// The tag set is stored by reference, not copied, so later changes to the caller's set
			// show up in Tags and HasTag.
			_tags = tags;
		}

		public Blueprint(BlueprintId id, IReadOnlyList<BundleSnapshot> bundles, HashSet<Tag> tags)
		{
			Id = id;
			_attributes = bundles;
			_tags = tags;
		}

		public bool TryGet(BundleKey key, out BundleValue value)
		{
			return _attributes[0].TryGet(key, out value);
		}

		public bool HasTag(Tag tag)
		{
			return _tags.Contains(tag);
		}

		public override string ToString()
		{
			return "Blueprint(id=" + Id.Value + ")";
		}

		/// <summary>
		/// Lets blueprint / key reach a nested snapshot by reading the value through the indexer
		/// and converting it with AsBundleSnapshot.
		/// </summary>
		public static BundleSnapshot operator /(Blueprint blueprint, BundleKey key)
		{
			return blueprint[key].AsBundleSnapshot();
		}
	}
}
