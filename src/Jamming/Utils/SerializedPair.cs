/*
 * Groups one key and one value in public fields, with the class marked so that Unity can serialize
 * both.
 */
using System;
using UnityEngine;

namespace Jamming.Utils
{
    [Serializable]
    public class SerializedPair<TKey, TValue>
    {
        [SerializeField]
        public TKey Key;

        [SerializeField]
        public TValue Value;

        public SerializedPair(TKey key, TValue value)
        {
            Key = key;
            Value = value;
        }
    }
}
