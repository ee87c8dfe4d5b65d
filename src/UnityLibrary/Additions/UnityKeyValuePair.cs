using System;
using UnityEngine;

namespace UnityLibrary.Additions
{
    /// <summary>
    /// Serializable key and value, so that lists of pairs can be set in the inspector.
    /// </summary>
    [Serializable]
    public class UnityKeyValuePair<TKey, TValue>
    {
        [SerializeField]
        private TKey key;

        [SerializeField]
        private TValue value;

        public TKey Key
        {
            get
            {
                return key;
            }
        }

        public TValue Value
        {
            get
            {
                return value;
            }
        }
    }
}
