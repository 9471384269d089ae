/*
 * Ink keeps a list of strokes and their extended properties, and gives each stroke an id taken
 * from a running maximum. Save serializes the ink with BinaryFormatter through GetObjectData and
 * then compresses the bytes. Load decompresses and deserializes through the serialization
 * constructor, then rebuilds the maximum id from the loaded strokes. Clone copies each stroke
 * through AddStroke.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;

namespace TaldeLin.Prancheta.TPInk
{
    [Serializable()]
    public class Ink : ICloneable, ISerializable
    {
        //variables declaration
        private int MAX_ID=0;
        public ExtendedProperties ExtendedProperties { get; set; }
        public TPList<Stroke> Strokes = new TPList<Stroke>();

        //methods declaration
        public Ink()
        {
            //backwards compatibility
            ExtendedProperties = new ExtendedProperties();
        }
        public void AddStroke(Stroke s)
        {
            // A stroke already in the list is ignored. Otherwise its own id raises MAX_ID: adding
            // id 7 when MAX_ID is 3 makes the next created stroke get id 8.
            if (!Strokes.Contains(s))
            {
                Strokes.Add(s);
                MAX_ID = Math.Max(MAX_ID, s.Id);
            }
        }
        public Stroke CreateStroke(Point[] points)
        {
            Stroke stroke = new Stroke();
            stroke.SetPoints(points);
            // Pre-increment gives the new stroke a fresh id above every known one: with MAX_ID at
            // 5, the stroke gets 6 and MAX_ID becomes 6.
            stroke.Id = ++MAX_ID;
            Strokes.Add(stroke);
            return stroke;
        }
        public void DeleteStroke(Stroke stroke)
        {
            if (Strokes.Contains(stroke))
            {
                Strokes.Remove(stroke);
            }
        }
        public void DeleteStrokes()
        {
            Strokes.Clear();
        }
        public void FixFieldPhotoScale(float scaleX, float scaleY)
        {
            foreach (Stroke s in Strokes)
            {
                  // Zero offsets mean each stroke is only scaled, not moved.
                  s.ScaleAndTranslate(scaleX, scaleY, 0, 0);
            }    
        }


        public static Ink Load(byte[] inkdata, PersistenceFormat p, Point a_OverlaySize)
        {
            // Stays null for any format other than SolneVanInk and for null or empty data.
            Ink ink = null;
            if (p == PersistenceFormat.SolneVanInk)
            {
                if (inkdata != null && inkdata.Length > 0)
                {
                    byte[] uncompressed = Compressor.DeCompress(inkdata);
                    if (uncompressed != null)
                    {
                        try
                        {
                            ink = (Ink)ByteArrayToObject(uncompressed);
                            // MAX_ID starts at 0 after deserialization, so taking the maximum over
                            // the loaded strokes keeps later CreateStroke ids above all loaded
                            // ones.
                            foreach (Stroke stroke in ink.Strokes)
                            {
                                ink.MAX_ID = Math.Max(ink.MAX_ID, stroke.Id);

                            }
                        }
                        catch
                        {
                            // Any failure in deserializing or reading strokes turns into a null
                            // result instead of an exception.
                            ink = null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return ink;
        }

        static public byte[] Save(Ink a_TpInk)
        {
            try
            {
                //don't save ink unless 1 or more strokes >>
                if (a_TpInk.Strokes.Count <= 0)
                    return null;
                //end don't save ink unless 1 or more strokes.
                byte[] ObjectBytes = ObjectToByteArray(a_TpInk);
                // An ink without strokes returns null before serializing, so callers cannot tell
                // it apart from this null branch.
                if (ObjectBytes != null)
                    return Compressor.Compress(ObjectBytes);
                else
                    return null;
            }
            catch
            {
                // A failed save is passed on, as null already means an ink without strokes.
                throw;
            }
        }

        public byte[] Save()
        {
            return Save(this);
        }

        public object Clone()
        {
            Ink clone = new Ink();
            foreach (Stroke s in this.Strokes)
            {
                // Each stroke is copied with Stroke.Clone, and AddStroke rebuilds MAX_ID from the
                // copied ids. ExtendedProperties are not copied; the clone keeps the new instance
                // from its constructor.
                clone.AddStroke((Stroke)s.Clone());
            }
            return clone;
        }

        static private byte[] ObjectToByteArray(System.Object obj)
        {
            if (obj == null)
                return null;
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            bf.Serialize(ms, obj);
            byte[] serializedData =  ms.ToArray();
            ms.Close();
            return serializedData;
        }

        static private object ByteArrayToObject(byte[] arrBytes)
        {
            MemoryStream ms = new MemoryStream();

            BinaryFormatter bf = new BinaryFormatter();
            // Simple assembly style matches types by assembly name without the full version
            // details.
            bf.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
            bf.Binder = new AllowAllAssemblyVersionsDeserializationBinder();
            ms.Write(arrBytes, 0, arrBytes.Length);
            // The stream must be rewound after writing, or Deserialize would start reading at its
            // end.
            ms.Seek(0, SeekOrigin.Begin);
            object obj = bf.Deserialize(ms);
            ms.Close();
            return obj;
        }

        //Deserialization constructor.
        public Ink(SerializationInfo info, StreamingContext context)
        {
            //Get the set of serialized members back from the SerializationInfo
            try
            {
                //try to get extended properties, but it may not be there for backward compatibility
                ExtendedProperties = (ExtendedProperties)info.GetValue("ExtendedProperties", typeof(ExtendedProperties));
            }
            catch
            {
                //backward compatibility - we didn't have extended properties
                ExtendedProperties = new ExtendedProperties();
            }
            // Unlike ExtendedProperties, a missing Strokes entry is not caught here; the exception
            // reaches Load, which returns null.
            Strokes = (TPList<Stroke>)info.GetValue("Strokes", typeof(TPList<Stroke>));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null ExtendedProperties is left out of the data, and on reading the constructor's
            // catch replaces the missing entry with a new instance.
            if (this.ExtendedProperties != null)
            {
                info.AddValue("ExtendedProperties", this.ExtendedProperties);
            }
            info.AddValue("Strokes", Strokes);
        }
    }
}
