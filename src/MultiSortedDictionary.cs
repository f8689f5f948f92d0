/*
 * Maps each key to a list of values, with keys kept sorted by the default comparer or a supplied
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TELRATO
{
    public class MultiSortedDictionary<Key, Value>
    {
        private SortedDictionary<Key, List<Value>> _dic;

        public MultiSortedDictionary()
        {
            _dic = new SortedDictionary<Key, List<Value>>();
        }

        public MultiSortedDictionary(IComparer<Key> comparer)
        {
            _dic = new SortedDictionary<Key, List<Value>>(comparer);
        }

        /// <summary>
        /// The first value for a key creates its list and later ones append, so duplicate values
        /// are kept.
        /// </summary>
        public void Add(Key key, Value value)
        {
            List<Value> list = null;
            if(_dic.TryGetValue(key, out list))
            {
                list.Add(value);
            }
            else
            {
                list = new List<Value>();
                list.Add(value);
                _dic.Add(key, list);
            }
        }

        public bool ContainsKey(Key key)
        {
            return _dic.ContainsKey(key);
        }

        public List<Value> this[Key key]
        {
            // Reading a missing key stores and returns a new empty list, so afterwards ContainsKey
            // is true and keys includes that key.
            get
            {
                List<Value> list = null;
                if(!_dic.TryGetValue(key, out list))
                {
                    list = new List<Value>();
                    _dic.Add(key, list);
                }

                return list;
            }
        }

        public IEnumerable<Key> keys
        {
            // Returns the live key collection in comparer order.
            get { return _dic.Keys; }
        }
    }
}
