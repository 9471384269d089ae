/*
 * Keeps a set of ExtendedProperty objects keyed by their Guid in a TPDictionary, with lookup, add,
 * remove and copy operations. For serialization it stores the whole dictionary under one
 * "Properties" key, but only when the dictionary isn't empty. On read, a missing key leaves the
 * empty dictionary created by the field initializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;


namespace TaldeLin.Prancheta.TPInk
{
    [Serializable()]
    public class ExtendedProperties : ISerializable
    {
        // use special version of System.Collections.Generic.Dictionary
        TPDictionary m_Properties = new TPDictionary();

        public ExtendedProperties()
        {
        }

        public int Count
        {
            get { return m_Properties.Count(); }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }
        public bool IsReadOnly
        {
            get { return false; }
        }
        public bool IsSynchronized
        {
            get { return true; }
        }

        public object SyncRoot
        {
            get { return m_Properties; }
        }

        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException for an unknown id; check with
        /// Contains first.
        /// </summary>
        public ExtendedProperty this[Guid id]
        {
            get { return m_Properties[id]; }
        }
        /// <summary>
        /// This overload overwrites any property already held under the same id, so calling it
        /// twice with id X and data 1 then 2 leaves one entry with Data 2.
        /// </summary>
        public ExtendedProperty Add(Guid id, int data)
        {
            ExtendedProperty ep = new ExtendedProperty();
            ep.Id = id;
            ep.Data = data;
            if (m_Properties.ContainsKey(id))
            {

                m_Properties.Remove(id);
            }

            m_Properties.Add(id, ep);
            return ep;
        }
        /// <summary>
        /// Unlike the Guid/int overload, this calls Dictionary.Add directly, so an id that is
        /// already present throws ArgumentException.
        /// </summary>
        public void Add(ExtendedProperty a_EP)
        {
            m_Properties.Add(a_EP.Id, a_EP);
        }
        public void Clear()
        {
            m_Properties.Clear();
        }
        public bool Contains(ExtendedProperty ep)
        {
            return m_Properties.ContainsValue(ep);
        }
        public bool Contains(Guid id)
        {
            return m_Properties.ContainsKey(id);
        }
        /// <summary>
        /// Copies values in dictionary enumeration order into array starting at index, so three
        /// entries with index 2 fill slots 2, 3 and 4.
        /// </summary>
        public void CopyTo(System.Array array, int index)
        {
            for (int i = 0; i < m_Properties.Count; i++)
            {
                array.SetValue(m_Properties.ElementAt(i).Value, index + i);
            }
        }
        public bool DoesPropertyExist(Guid id)
        {

            return m_Properties.ContainsKey(id);
        }
  
        /// <summary>
        /// Removing an id that isn't present does nothing.
        /// </summary>
        public void Remove(Guid id)
        {
            if (!m_Properties.ContainsKey(id))
            {
                return;
            }
            m_Properties.Remove(id);
        }
        public IEnumerator<ExtendedProperty> GetEnumerator()
        {
            return m_Properties.Values.GetEnumerator();
        }

        //Deserialization constructor.
        public ExtendedProperties(SerializationInfo info, StreamingContext context)
        {
            //Get the set of serialized members back from the SerializationInfo
            try
            {
                // GetObjectData omits this key when the dictionary is empty, so the empty catch
                // keeps the initializer's empty dictionary.
                m_Properties = (TPDictionary)info.GetValue("Properties", typeof(TPDictionary));
            }
            catch
            {
            }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An empty set writes no key at all; the deserialization constructor tolerates its
            // absence.
            if (m_Properties != null && m_Properties.Count() > 0)
            {
                info.AddValue("Properties", m_Properties);
            }
        }
    }

}
