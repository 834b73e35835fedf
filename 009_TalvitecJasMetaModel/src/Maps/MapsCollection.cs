/*
 * Holds maps keyed by name, ignoring case, and enumerates them. Two maps whose names are equal or
 * differ only in case make the dictionary throw ArgumentException in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Talvitec.Jas.Meta.Model.Maps
{
    public sealed class MapsCollection : IEnumerable<Map>
    {
        private readonly Dictionary<string, Map> _mapsByName;

        public MapsCollection(IEnumerable<Map> maps)
        {
            _mapsByName = new Dictionary<string, Map>(StringComparer.OrdinalIgnoreCase);

            foreach (var map in maps) {
                _mapsByName.Add(map.Name, map);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<Map> GetEnumerator()
        {
            // Enumeration follows the dictionary's value order, which the Dictionary type does not
            // promise will match input order.
            return _mapsByName.Values.GetEnumerator();
        }
    }
}
