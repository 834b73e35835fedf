/*
 * Maps each tag to a set of entries, so entries can be found by one tag or by the intersection of
 * several. The dictionary is created on the first Add, and every lookup returns empty while it is
 * still null. A single-tag lookup hands back the index's own set. A multi-tag lookup builds a new
 * result list by walking the smallest matching set and testing each entry against the other sets.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Commons;

namespace Talvitec.Meta.Engine.Core.Engine.Model
{
    public sealed class TagIndex<TEntry>
    {
        /// <summary>
        /// Reusable scratch list for multi-tag lookups; there is one per thread and per TEntry
        /// type, and it is cleared after each use.
        /// </summary>
        [System.ThreadStatic] private static List<HashSet<TEntry>> _foundSets;
        private Dictionary<Tag, HashSet<TEntry>> _ix;

        public void Add(Tag tag, TEntry entity)
        {
            var ix = _ix;
            if (ix is null)
            {
                ix = new Dictionary<Tag, HashSet<TEntry>>();
                _ix = ix;
            }

            if (!ix.TryGetValue(tag, out var entitiesByTag))
            {
                entitiesByTag = new HashSet<TEntry>();
                ix[tag] = entitiesByTag;
            }

            // The HashSet ignores an entry added twice under the same tag.
            entitiesByTag.Add(entity);
        }

        public void Remove(Tag tag, TEntry entity)
        {
            var ix = _ix;
            if (ix is null)
            {
                return;
            }

            if(!ix.TryGetValue(tag, out var entitiesByTags))
            {
                return;
            }

            // A tag's set is left in place, even if empty, after its last entry is removed.
            entitiesByTags.Remove(entity);
        }

        public IEnumerable<TEntry> FindBy(Tag tag)
        {
            var ix = _ix;
            if (ix is null)
            {
                return Enumerable.Empty<TEntry>();
            }

            if (!ix.TryGetValue(tag, out var entitiesByTag))
            {
                return Enumerable.Empty<TEntry>();
            }

            // Returns the live set, so later Add or Remove calls show through to the caller.
            return entitiesByTag;
        }

        public IEnumerable<TEntry> FindBy(Tag tag1, Tag tag2, params Tag[] tags)
        {
            var ix = _ix;
            if (ix is null)
            {
                return Enumerable.Empty<TEntry>();
            }

            var foundSets = _foundSets;
            try
            {
                if (!ix.TryGetValue(tag1, out var set1))
                {
                    return Enumerable.Empty<TEntry>();
                }

                if (!ix.TryGetValue(tag2, out var set2))
                {
                    return Enumerable.Empty<TEntry>();
                }

                // Example: with A={1,2,3,4}, B={2,4} and C={4,5}, B is chosen (C is not strictly
                // smaller). Entry 2 fails the test against C, and entry 4 passes both A and C, so
                // the result is [4].
                var smallestSet = set1.Count < set2.Count ? set1 : set2;
                foundSets = foundSets ?? new List<HashSet<TEntry>>();
                foundSets.Add(set1);
                foundSets.Add(set2);

                foreach (var tag in tags)
                {
                    // Any tag without a set makes the intersection empty immediately.
                    if (!ix.TryGetValue(tag, out var set))
                    {
                        return Enumerable.Empty<TEntry>();
                    }

                    if (set.Count < smallestSet.Count)
                    {
                        smallestSet = set;
                    }

                    foundSets.Add(set);
                }

                List<TEntry> results = null;
                foreach (var entity in smallestSet)
                {
                    var success = true;
                    foreach (var entitiesByTag in foundSets)
                    {
                        // Only the set being walked is skipped, since each of its entries is
                        // already known to be in it.
                        if (ReferenceEquals(entitiesByTag, smallestSet))
                        {
                            continue;
                        }

                        if (!entitiesByTag.Contains(entity))
                        {
                            success = false;
                            break;
                        }
                    }

                    if (success)
                    {
                        results = results ?? new List<TEntry>();
                        results.Add(entity);
                    }
                }

                return results ?? Enumerable.Empty<TEntry>();
            }
            finally
            {
                // Clearing drops the references to the index's sets before the list is kept for
                // the next call on this thread.
                if (foundSets != null)
                {
                    foundSets.Clear();
                    _foundSets = foundSets;
                }
            }
        }
    }
}
