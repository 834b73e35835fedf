/*
 * A Dictionary that Unity can store. Unity serializes only the map list, and OnAfterDeserialize
 * rebuilds the dictionary from it. OnBeforeSerialize does nothing, so entries added through the
 * dictionary itself are not written back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField] private List<SerializableKeyValuePair<TKey, TValue>> map =
            new List<SerializableKeyValuePair<TKey, TValue>>();

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            // Clearing first stops repeated deserialization from keeping stale entries; for a
            // duplicate key in map, the later pair wins.
            Clear();
            
            foreach (var m in map)
            {
                this[m.Key] = m.Value;
            }
        }

        /// <summary>
        /// Appends only to the serialized list; the dictionary sees the pair after the next
        /// deserialization.
        /// </summary>
        public void AddInEditor(TKey key, TValue value)
        {
            map.Add(new SerializableKeyValuePair<TKey, TValue>(key, value));
        }
    }

    [Serializable]
    public struct SerializableKeyValuePair<TKey, TValue>
    {
        [SerializeField] private TKey key;
        [SerializeField] private TValue value;

        public SerializableKeyValuePair(TKey key, TValue value)
        {
            this.key = key;
            this.value = value;
        }

        public TKey Key => key;
        public TValue Value => value;
    }
}
