/*
 * A dictionary-like wrapper over a list of key/value pairs that Unity can serialize. Every lookup
 * is a linear search comparing keys with Equals, and the first match wins. Add appends without
 * checking for an existing key, so duplicate keys can build up. In that case the indexer and
 * TryGetValue only ever see the earliest pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Jamming.Utils
{
[Serializable]
public class SerializedDictionary<TKey, TValue>
{
    [SerializeField] private List<SerializedPair<TKey, TValue>> _keyValues;

    public TValue this[TKey key]
    {
        get => _keyValues.Find(x => x.Key.Equals(key)).Value;

        set => _keyValues.Find(x => x.Key.Equals(key)).Value = value;
    }

    /// <summary>
    /// Builds a new list on each access, so changes to it don't reach the stored pairs.
    /// </summary>
    public ICollection<TKey> Keys => _keyValues.Select(x => x.Key).ToList();

    public ICollection<TValue> Values => _keyValues.Select(x => x.Value).ToList();

    public bool IsReadOnly => true;

    public void Add(TKey key, TValue value)
    {
        _keyValues.Add(new SerializedPair<TKey, TValue>(key, value));
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        _keyValues.Add(new SerializedPair<TKey, TValue>(item.Key, item.Value));
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        return _keyValues.Exists(x => x.Key.Equals(item.Key) && x.Value.Equals(item.Value));
    }

    public bool ContainsKey(TKey key)
    {
        return _keyValues.Exists(x => x.Key.Equals(key));
    }

    /// <summary>
    /// Searches the list twice: once to check the key and once to read the value.
    /// </summary>
    public bool TryGetValue(TKey key, out TValue value)
    {
        if (ContainsKey(key))
        {
            value = this[key];
            return true;
        }

        value = default;
        return false;
    }
}
}
