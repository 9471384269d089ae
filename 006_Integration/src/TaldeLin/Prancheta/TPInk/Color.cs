/*
 * Holds an RGB colour as three public floats with no alpha. It can be rebuilt from a
 * SerializationInfo under the keys "R", "G" and "B", and GetObjectData writes those same keys.
 */
using System;
using System.Runtime.Serialization;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using UnityEngine.UI;

namespace TaldeLin.Prancheta.TPInk
{
    [Serializable()]
    public class Color
    {
        public Color()
        {

        }

        public float r;
        public float g;
        public float b;

        /// <summary>
        /// Stores the components as given, with no clamping or range check.
        /// </summary>
        public Color(float a_r, float a_g, float a_b)
        {
            this.r = a_r;
            this.g = a_g;
            this.b = a_b;
        }

        //Deserialization constructor.
        public Color(SerializationInfo info, StreamingContext context)
        {
            //Reset the property value using the GetValue method.
            r = (float)info.GetValue("R", typeof(float));
            g = (float)info.GetValue("G", typeof(float));
            b = (float)info.GetValue("B", typeof(float));
        }

        /// <summary>
        /// Writes the same three keys the deserialization constructor reads, so both must be
        /// changed together.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("R", r);
            info.AddValue("G", g);
            info.AddValue("B", b);
        }
    }
}
