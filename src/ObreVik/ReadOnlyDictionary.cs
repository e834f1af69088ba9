/*
 * Wraps an existing IDictionary in a read-only view: every read member forwards to the wrapped
 * dictionary, and every member that would change it throws NotSupportedException. The dictionary
 * is held by reference, not copied, so changes made later through the original reference show up
 * here.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ObreVik
{
    public class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly IDictionary<TKey, TValue> m_Dictionary;

        /// <summary>
        /// Rejects null up front so that the forwarding members never dereference a null
        /// dictionary.
        /// </summary>
        public ReadOnlyDictionary(IDictionary<TKey, TValue> aDictionary)
        {
            if (aDictionary == null)
                throw new ArgumentNullException("aDictionary");
            m_Dictionary = aDictionary;
        }

        #region IDictionary<TKey,TValue> members

        public void Add(TKey aKey, TValue aValue)
        {
            throw new NotSupportedException();
        }

        public bool ContainsKey(TKey aKey)
        {
            return m_Dictionary.ContainsKey(aKey);
        }

        public bool Remove(TKey aKey)
        {
            throw new NotSupportedException();
        }

        public bool TryGetValue(TKey aKey, out TValue aValue)
        {
            return m_Dictionary.TryGetValue(aKey, out aValue);
        }

        public TValue this[TKey aKey]
        {
            // Forwards to the wrapped indexer, so a missing key throws whatever that dictionary
            // throws, typically KeyNotFoundException; use TryGetValue to probe instead.
            get { return m_Dictionary[aKey]; }
            set { throw new NotSupportedException(); }
        }

        public ICollection<TKey> Keys
        {
            // Returns the wrapped dictionary's own key collection rather than a copy.
            get { return m_Dictionary.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return m_Dictionary.Values; }
        }

        #endregion

        #region ICollection<KeyValuePair<TKey,TValue>> members

        public void Add(KeyValuePair<TKey, TValue> aPair)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(KeyValuePair<TKey, TValue> aKeyValuePair)
        {
            return m_Dictionary.Contains(aKeyValuePair);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] aArray, Int32 aArrayIndex)
        {
            m_Dictionary.CopyTo(aArray, aArrayIndex);
        }

        public bool Remove(KeyValuePair<TKey, TValue> aKeyValuePair)
        {
            throw new NotSupportedException();
        }

        public int Count
        {
            get { return m_Dictionary.Count; }
        }

        public bool IsReadOnly
        {
            // Reports true even when the wrapped dictionary is writable, since this view rejects
            // every change.
            get { return true; }
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue>> Members

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Hands out the wrapped dictionary's own enumerator, so that dictionary's ordering and
            // its rules on edits during enumeration apply.
            return m_Dictionary.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members (explicit)

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reuses the generic one.
            return GetEnumerator();
        }

        #endregion
    }
}
