/*
 * A read-only set of blueprints, indexed twice at construction: by id in a dictionary and under
 * each of its tags in a TagIndex. Id lookups come in three forms: a Try form, one that throws when
 * the id is absent, and one returning Maybe. Tag lookups are delegated to the index, and
 * enumeration yields the dictionary's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Talvitec.Meta.Engine.Commons;
using Talvitec.Meta.Engine.Core.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
	public sealed class BlueprintsCollection : IEnumerable<Blueprint>, IEnumerable
	{
		private readonly Dictionary<BlueprintId, Blueprint> _blueprintsById;

		private readonly TagIndex<Blueprint> _blueprintsByTag;

		public int Count => _blueprintsById.Count;

		public BlueprintsCollection(IEnumerable<Blueprint> blueprints)
		{
			IEnumerable<Blueprint> enumerable = Ensure.NotNull(blueprints, "blueprints");
			Dictionary<BlueprintId, Blueprint> dictionary = new Dictionary<BlueprintId, Blueprint>();
			TagIndex<Blueprint> tagIndex = new TagIndex<Blueprint>();
			foreach (Blueprint item in enumerable)
			{
				// Dictionary.Add throws on a repeated id, so duplicates make construction fail.
				// Since BlueprintId stores its value lower-cased, ids that differ only in case
				// count as duplicates.
				dictionary.Add(item.Id, item);
				foreach (Tag tag in item.Tags)
				{
					tagIndex.Add(tag, item);
				}
			}
			// The fields are assigned only after every blueprint has been indexed, so a throw
			// part-way leaves no half-built collection behind.
			_blueprintsById = dictionary;
			_blueprintsByTag = tagIndex;
		}

		public bool TryGetById(BlueprintId id, out Blueprint blueprint)
		{
			return _blueprintsById.TryGetValue(id, out blueprint);
		}

		public Blueprint GetById(BlueprintId id)
		{
			if (TryGetById(id, out var blueprint))
			{
				return blueprint;
			}
			// The message includes the id's value, so id must be non-null here.
			throw new InvalidOperationException("Blueprint not found (id=" + id.Value + ")");
		}

		public Maybe<Blueprint> FindById(BlueprintId id)
		{
			return _blueprintsById.FindBy(id);
		}

		public IEnumerable<Blueprint> FindByTag(Tag tag)
		{
			return _blueprintsByTag.FindBy(tag);
		}

		public IEnumerable<Blueprint> FindByTags(Tag tag1, Tag tag2, params Tag[] tags)
		{
			return _blueprintsByTag.FindBy(tag1, tag2, tags);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public IEnumerator<Blueprint> GetEnumerator()
		{
			foreach (Blueprint value in _blueprintsById.Values)
			{
				yield return value;
			}
		}
	}
}
