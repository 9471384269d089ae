/*
 * Extends List<T> with custom serialization that stores the items as one T[] under "m_Array". It
 * appends them back in order once deserialization completes, so the element objects are read fully
 * before being added.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace TaldeLin.Prancheta.TPInk
{
    [Serializable()]
    public class TPList<T> : List<T>, ISerializable
    {
        /// <summary>
        /// Filled only by the deserialization constructor and then read by the OnDeserialized
        /// callback.
        /// </summary>
        private T[] m_Array;

        public TPList()
            : base() { }

        public TPList(int capacity)
            : base(capacity) { }

        //Deserialization constructor.
        public TPList(SerializationInfo info, StreamingContext context)
        {
            //Reset the property value using the GetValue method.
            try
            {
                // An empty list writes no array, so a missing key leaves this null and the list
                // empty.
                m_Array = (T[])info.GetValue("m_Array", typeof(T[]));
            }
            catch
            {
            }
        }
        [OnDeserialized]
        void SetValuesOnDeserialized(StreamingContext context)
        {
            // Covers both an empty list at write time and an unreadable array.
            if (m_Array == null)
                return;
            for (int i = 0; i < m_Array.Length; i++)
            {
                this.Add(m_Array[i]);
            }
        }
        /// <summary>
        /// Items are written in list order, and nothing is written for an empty list.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (this.Count() > 0)
            {
                T[] tArray = new T[this.Count()];
                this.CopyTo(tArray, 0);
                info.AddValue("m_Array", tArray);
            }
        }
    }
}
