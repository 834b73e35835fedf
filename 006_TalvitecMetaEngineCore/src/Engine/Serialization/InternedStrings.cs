using System.Collections.Generic;

namespace Talvitec.Meta.Engine.Core.Engine.Serialization
{
    // Internment of strings is needed to save serialized size
    // specially that blueprints and item configs contain A LOT of duplicate values with in-config bundle names and resource names
    internal readonly struct InternedStrings
    {
        /// <summary>
        /// Maps each string to its position in _strings. Both grow together, so index i always
        /// names _strings[i]. Struct copies share these references, so a copy interns into the same
        /// pool.
        /// </summary>
        private readonly Dictionary<string, int> _indexes;

        private readonly List<string> _strings;

        public InternedStrings()
        {
            _indexes = new Dictionary<string, int>();
            _strings = new List<string>();
        }

        /// <summary>
        /// A repeat returns its existing index: interning "a", "b", "a" gives 0, 1, 0. A null
        /// string throws from the dictionary.
        /// </summary>
        public int Intern(string str)
        {
            if (_indexes.TryGetValue(str, out var index))
            {
                return index;
            }

            index = _strings.Count;
            _strings.Add(str);
            _indexes.Add(str, index);

            return index;
        }

        public string[] ToArray()
        {
            return _strings.ToArray();
        }
    }
}
