/*
 * Assembles Blueprint instances for tests through chained calls. AddAttribute fills a pending
 * attribute dictionary. SeparateBundle or Build turns that dictionary into a BundleSnapshot and
 * appends it to the bundle list, so attributes added between two separations form one bundle.
 * Build fills any unset part with a default: a random id, a single empty bundle, or an empty tag
 * set.
 */
using System.Collections.Generic;
using System.Linq;
using Talvitec.Meta.Engine.Core.Engine.Model;


namespace Talvitec.Meta.Engine.TestKit
{
    public class BlueprintBuilder
    {
        private BlueprintId _id;

        private HashSet<Tag> _tags;

        private List<BundleSnapshot> _bundlesList;
        /// <summary>
        /// Attributes of the bundle being built; null means nothing has been added since the last
        /// completion.
        /// </summary>
        private Dictionary<BundleKey, BundleValue> _currentBundleAttributes;

        public BlueprintBuilder WithId(string value)
        {
            _id = BlueprintId.ValueOf(value);
            return this;
        }

        /// <summary>
        /// Generates a random id and hands it back through the out parameter, so the test can check
        /// it against the built blueprint.
        /// </summary>
        public BlueprintBuilder WithId(out BlueprintId id)
        {
            id = RandomKit.BlueprintId;
            _id = id;
            return this;
        }

        public BlueprintBuilder WithTags(string tag1, params string[] tags)
        {
            return WithTags(Tag.ValueOf(tag1), tags.Select(Tag.ValueOf).ToArray());
        }
        
        public BlueprintBuilder WithTags(Tag tag1, params Tag[] tags)
        {
            // Replaces tags set by an earlier call; tag1 is merged into the set, so repeating it
            // in tags leaves one entry.
            _tags = new HashSet<Tag>(tags) { tag1 };
            return this;
        }

        public BlueprintBuilder AddAttribute(BundleKey key, BundleValue value)
        {
            _currentBundleAttributes ??= new Dictionary<BundleKey, BundleValue>();
            // Indexer assignment, so a repeated key overwrites the earlier value within the same
            // bundle.
            _currentBundleAttributes[key] = value;
            return this;
        }
            
        public BlueprintBuilder SeparateBundle()
        {
            CompleteCurrentBundle();
            return this;
        }

        public Blueprint Build()
        {
            CompleteCurrentBundle();
            var id = _id ?? RandomKit.BlueprintId;
            var bundles = _bundlesList ?? new List<BundleSnapshot> { BundleSnapshot.Empty };
            var tags = _tags ?? new HashSet<Tag>();
            return new Blueprint(id, bundles, tags);
        }

        private void CompleteCurrentBundle()
        {
            // With no pending attributes nothing is appended, so calling SeparateBundle before any
            // AddAttribute, or twice in a row, adds no empty bundle.
            if (_currentBundleAttributes == null)
                return;
            
            _bundlesList ??= new List<BundleSnapshot>();
            _bundlesList.Add(new BundleSnapshot(_currentBundleAttributes));
            _currentBundleAttributes = null;
        }
    }
}
