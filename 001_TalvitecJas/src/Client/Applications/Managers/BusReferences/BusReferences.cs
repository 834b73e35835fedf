/*
 * Holds a string-keyed registry of objects that callers register, remove, test for and fetch by
 * id.
 */
using System.Collections.Generic;

namespace Talvitec.Jas.Client.Applications.Managers.BusReferences {
    public class BusReferences : IBusReferences {
        private readonly Dictionary<string, object> _entities = new Dictionary<string, object>(); 

        /// <summary>
        /// Dictionary.Add throws if the id is already registered.
        /// </summary>
        public void Registry(string id, object entity) {
            _entities.Add(id, entity);
        }

        public void UnRegistry(string id) {
            _entities.Remove(id);
        }
        
        /// <summary>
        /// Throws if the id is missing or the stored object is not a T.
        /// </summary>
        public T Get<T>(string id) {
            return (T)_entities[id];
        }

        public bool Has(string id) {
            return _entities.ContainsKey(id);
        }
    }
}
