/*
 * Holds target GameObjects in a HashSet, so adding one twice keeps a single entry, removing an
 * absent one does nothing, and enumeration order is not guaranteed; changing the set while
 * enumerating it throws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client
{
    public class TargetsCollection : IEnumerable<GameObject>
    {
        public void Add(GameObject target)
        {
            _targets.Add(target);
        }
        
        public void Remove(GameObject target)
        {
            _targets.Remove(target);
        }
        
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<GameObject> GetEnumerator()
        {
            return _targets.GetEnumerator();
        }
        
        private readonly HashSet<GameObject> _targets = new();
    }
}
