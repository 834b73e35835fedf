// Stand-in for Entitas.Matcher<TEntity>: an entity matches when it has all of the all-of components, at
// least one of the any-of components and none of the none-of components. Two matchers with the same
// index sets are equal, so they share one group in a context.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Entitas
{
    public class Matcher<TEntity> : IAllOfMatcher<TEntity> where TEntity : class, IEntity
    {
        int[] _indices;
        int[] _allOfIndices;
        int[] _anyOfIndices;
        int[] _noneOfIndices;
        int _hash;
        bool _isHashCached;
        string _toStringCache;

        Matcher()
        {
        }

        public int[] indices => _indices ??= mergeIndices(_allOfIndices, _anyOfIndices, _noneOfIndices);
        public int[] allOfIndices => _allOfIndices;
        public int[] anyOfIndices => _anyOfIndices;
        public int[] noneOfIndices => _noneOfIndices;

        /// <summary>
        /// The names printed for each index; a compound matcher takes them from the matchers it is built from.
        /// </summary>
        public string[] componentNames { get; set; }

        public static IAllOfMatcher<TEntity> AllOf(params int[] indices)
        {
            var matcher = new Matcher<TEntity>();
            matcher._allOfIndices = distinctIndices(indices);
            return matcher;
        }

        public static IAllOfMatcher<TEntity> AllOf(params IMatcher<TEntity>[] matchers)
        {
            var allOfMatcher = (Matcher<TEntity>)AllOf(mergeIndices(matchers));
            setComponentNames(allOfMatcher, matchers);
            return allOfMatcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params int[] indices)
        {
            var matcher = new Matcher<TEntity>();
            matcher._anyOfIndices = distinctIndices(indices);
            return matcher;
        }

        public static IAnyOfMatcher<TEntity> AnyOf(params IMatcher<TEntity>[] matchers)
        {
            var anyOfMatcher = (Matcher<TEntity>)AnyOf(mergeIndices(matchers));
            setComponentNames(anyOfMatcher, matchers);
            return anyOfMatcher;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params int[] indices)
        {
            _anyOfIndices = distinctIndices(indices);
            changed();
            return this;
        }

        IAnyOfMatcher<TEntity> IAllOfMatcher<TEntity>.AnyOf(params IMatcher<TEntity>[] matchers)
        {
            ((IAllOfMatcher<TEntity>)this).AnyOf(mergeIndices(matchers));
            setComponentNames(this, matchers);
            return this;
        }

        public INoneOfMatcher<TEntity> NoneOf(params int[] indices)
        {
            _noneOfIndices = distinctIndices(indices);
            changed();
            return this;
        }

        public INoneOfMatcher<TEntity> NoneOf(params IMatcher<TEntity>[] matchers)
        {
            NoneOf(mergeIndices(matchers));
            setComponentNames(this, matchers);
            return this;
        }

        public bool Matches(TEntity entity)
        {
            return (_allOfIndices == null || entity.HasComponents(_allOfIndices))
                && (_anyOfIndices == null || entity.HasAnyComponent(_anyOfIndices))
                && (_noneOfIndices == null || !entity.HasAnyComponent(_noneOfIndices));
        }

        void changed()
        {
            _indices = null;
            _isHashCached = false;
            _toStringCache = null;
        }

        static int[] mergeIndices(IMatcher<TEntity>[] matchers)
        {
            var indices = new List<int>();
            foreach (var matcher in matchers)
            {
                if (matcher.indices.Length != 1)
                {
                    throw new EntitasException("matcher.indices.Length must be 1 but was " + matcher.indices.Length + " (" + matcher + ")",
                        "Only matchers of a single component can be combined.");
                }

                indices.Add(matcher.indices[0]);
            }

            return indices.ToArray();
        }

        static int[] mergeIndices(int[] allOfIndices, int[] anyOfIndices, int[] noneOfIndices)
        {
            var indices = new List<int>();
            if (allOfIndices != null) indices.AddRange(allOfIndices);
            if (anyOfIndices != null) indices.AddRange(anyOfIndices);
            if (noneOfIndices != null) indices.AddRange(noneOfIndices);
            return distinctIndices(indices);
        }

        static int[] distinctIndices(IEnumerable<int> indices)
        {
            return indices.Distinct().OrderBy(index => index).ToArray();
        }

        static void setComponentNames(Matcher<TEntity> matcher, IMatcher<TEntity>[] matchers)
        {
            foreach (var m in matchers)
            {
                if (m is Matcher<TEntity> other && other.componentNames != null)
                {
                    matcher.componentNames = other.componentNames;
                    return;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType() || obj.GetHashCode() != GetHashCode())
            {
                return false;
            }

            var matcher = (Matcher<TEntity>)obj;
            return equalIndices(matcher.allOfIndices, _allOfIndices)
                && equalIndices(matcher.anyOfIndices, _anyOfIndices)
                && equalIndices(matcher.noneOfIndices, _noneOfIndices);
        }

        static bool equalIndices(int[] i1, int[] i2)
        {
            if (i1 == null || i2 == null)
            {
                return i1 == i2;
            }

            return i1.SequenceEqual(i2);
        }

        public override int GetHashCode()
        {
            if (!_isHashCached)
            {
                var hash = GetType().GetHashCode();
                hash = applyHash(hash, _allOfIndices, 3, 53);
                hash = applyHash(hash, _anyOfIndices, 307, 367);
                hash = applyHash(hash, _noneOfIndices, 647, 683);
                _hash = hash;
                _isHashCached = true;
            }

            return _hash;
        }

        static int applyHash(int hash, int[] indices, int i1, int i2)
        {
            if (indices != null)
            {
                foreach (var index in indices)
                {
                    hash ^= index * i1;
                }

                hash ^= indices.Length * i2;
            }

            return hash;
        }

        public override string ToString()
        {
            if (_toStringCache == null)
            {
                var sb = new StringBuilder();
                appendIndices(sb, "AllOf", _allOfIndices);
                if (_anyOfIndices != null)
                {
                    if (_allOfIndices != null) sb.Append(".");
                    appendIndices(sb, "AnyOf", _anyOfIndices);
                }

                if (_noneOfIndices != null)
                {
                    if (_allOfIndices != null || _anyOfIndices != null) sb.Append(".");
                    appendIndices(sb, "NoneOf", _noneOfIndices);
                }

                _toStringCache = sb.ToString();
            }

            return _toStringCache;
        }

        void appendIndices(StringBuilder sb, string prefix, int[] indexArray)
        {
            if (indexArray == null)
            {
                return;
            }

            sb.Append(prefix).Append("(");
            for (int i = 0; i < indexArray.Length; i++)
            {
                var index = indexArray[i];
                if (i > 0) sb.Append(", ");
                // An index at or past the end of componentNames prints as its number here. Entitas
                // reads componentNames[index] directly, which throws IndexOutOfRangeException for
                // such an index.
                sb.Append(componentNames != null && index < componentNames.Length ? componentNames[index] : index.ToString());
            }

            sb.Append(")");
        }
    }
}
