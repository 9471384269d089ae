/*
 * Extends Dictionary<Guid, ExtendedProperty> but serializes only the values, as a flat array under
 * "m_Array2". It rebuilds the entries from each value's own Id once deserialization of the whole
 * graph has finished, and clears itself if that rebuild fails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;


namespace TaldeLin.Prancheta.TPInk
{
    [Serializable()]
    public class TPDictionary : Dictionary<Guid, ExtendedProperty>, ISerializable
    {
        /// <summary>
        /// Holds the deserialized values until the OnDeserialized callback turns them back into
        /// entries; it isn't updated afterwards.
        /// </summary>
        private ExtendedProperty[] m_Array2;
        
        public TPDictionary()
            : base() { }

        public TPDictionary(int capacity)
            : base(capacity) { }

        //Deserialization constructor.
        public TPDictionary(SerializationInfo info, StreamingContext context)
        {
            //Reset the property value using the GetValue method.
            try
            {
                // A missing or unreadable array becomes null, which the rebuild step then handles.
                m_Array2 = (ExtendedProperty[])info.GetValue("m_Array2", typeof(ExtendedProperty[]));
            }
            catch
            {
                m_Array2 = null;
            }
        }
        /// <summary>
        /// Keys are taken from each element's Id, and a repeated Id keeps the last element. A null
        /// array or any other exception clears the dictionary, dropping any entries already added.
        /// </summary>
        [OnDeserialized]
        void SetValuesOnDeserialized(StreamingContext context)
        {
            try
            {
                for (int i = 0; i < m_Array2.Length; i++)
                {
                    if (this.ContainsKey(m_Array2[i].Id))
                    {
                        this.Remove(m_Array2[i].Id);
                    }
                    this.Add(m_Array2[i].Id, m_Array2[i]);
                }
            }
            catch
            {
                this.Clear();
            }
        }

        /// <summary>
        /// Keys themselves aren't written, so an entry stored under a key that differs from its
        /// value's Id comes back under the value's Id.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ExtendedProperty[] exArray = new ExtendedProperty[this.Count()];

            this.Values.CopyTo(exArray, 0);
            info.AddValue("m_Array2", exArray);
        }

    }

}
