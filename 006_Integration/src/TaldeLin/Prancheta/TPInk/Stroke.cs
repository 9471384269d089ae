/*
 * Models one ink stroke as a raw point array plus an optional Bezier point array, with drawing
 * attributes, an integer Id and a set of extended properties. Points are read by index or copied
 * out, replaced with SetPoints and moved in place by ScaleAndTranslate. Custom serialization
 * writes each array only when it is set. Both on write and after read, the code makes sure an
 * InkDefines.ARROW_OLD_STROKEID property holds the stroke Id, and it turns any width under 10 into
 * 4 / InkWidthScale. Clone and Copy build new strokes from a fresh copy of the point array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace TaldeLin.Prancheta.TPInk
{
    [Serializable()]
    public class Stroke : ICloneable, ISerializable
    {
        /// <summary>
        /// Divisor for the width rescale: 4.0 / 0.044 gives about 90.9, the width any stroke
        /// narrower than 10 gets on write and after read.
        /// </summary>
        public static float InkWidthScale = 0.044f;
        //variables declaration

        private Point[] m_BezierPoints;
        /// <summary>
        /// Kept alongside m_Points and transformed together with them by ScaleAndTranslate;
        /// LikelySameStroke compares these only when the raw points are missing.
        /// </summary>
        public Point[] BezierPoints
        {
            get { return m_BezierPoints; }
            set { m_BezierPoints = value;}
        }
        public DrawingAttributes DrawingAttributes { get; set; }
        public ExtendedProperties ExtendedProperties { get; set; }
        /// <summary>
        /// Null until SetPoints or deserialization assigns it; GetPoint, GetLastPoint and both
        /// GetPoints overloads index it without a null check.
        /// </summary>
        private Point[] m_Points;
        public int Id { get; set; }

        //methods declaration
        public Stroke() 
        {
            //backwards compatibility
            ExtendedProperties = new ExtendedProperties();
        }
        public Point GetPoint(int index)
        {
            return m_Points[index];
        }

        /// <summary>
        /// An empty array makes the index -1 and throws IndexOutOfRangeException.
        /// </summary>
        public Point GetLastPoint()
        {
            return m_Points[m_Points.Length-1];
        }

        /// <summary>
        /// Returns a new array holding the same elements, so replacing entries in the result
        /// doesn't change the stroke's array.
        /// </summary>
        public Point[] GetPoints()
        {
            Point[] point = new Point[m_Points.Length];
            m_Points.CopyTo(point, 0);
            return point;
        }
        /// <summary>
        /// Array.Copy throws if index plus count runs past the end of the points.
        /// </summary>
        public Point[] GetPoints(int index, int count)
        {
            Point[] point = new Point[count];
            //copy just the points we want
            Array.Copy(m_Points, index, point, 0, count);
            return point;
        }

        /// <summary>
        /// Returns 1 on success and -1 when index is at or past the end; a negative index passes
        /// the check and throws on the assignment.
        /// </summary>
        public int SetPoint(int index, Point point)
        {
            //make sure we are not adding out of range of the array
            if (index < m_Points.Length)
            {
                m_Points[index] = point;
                return 1;
            }
            else
            {
                return -1;
            }
        }
        //returns the stroke's new array count

        public int SetPoints(Point[] points)
        {
            m_Points = points;
            return m_Points.Length;

        }



        /// <summary>
        /// The clone gets a copied point array, a cloned DrawingAttributes (or null) and every
        /// extended property re-added by id and data. It then adds ARROW_OLD_STROKEID with this Id
        /// when the source lacks it, so every clone carries that property. BezierPoints aren't
        /// carried over.
        /// </summary>
        public object Clone()
        {
            Stroke clone = new Stroke();
            clone.SetPoints(this.GetPoints());
            clone.DrawingAttributes = DrawingAttributes == null ? null : (DrawingAttributes)DrawingAttributes.Clone();

            //add extended properties to clone if it is in the array being copied.
            foreach (ExtendedProperty ep in this.ExtendedProperties)
            {
                //populate the properties in the cloned stroke.
                clone.ExtendedProperties.Add(ep.Id, ep.Data);
            }

            //backwards compatibility for using the InkDefines.ARROW_OLD_STROKEID >>
            if (!this.ExtendedProperties.Contains(InkDefines.ARROW_OLD_STROKEID))
            {
                clone.ExtendedProperties.Add(InkDefines.ARROW_OLD_STROKEID, Id);
            }

            clone.Id = Id;
            return clone;
        }

        /// <summary>
        /// Cheap match test: equal lengths plus equal first and last points, so two 5-point strokes
        /// with the same ends but different middles count as the same. Raw points are used only
        /// when both strokes have them; otherwise the Bezier arrays are compared, and false is
        /// returned when neither pair is complete.
        /// </summary>
        public bool LikelySameStroke(Stroke refStroke)
        {
            bool bSameStroke = false;

            //skip same test if points are not set yet.
            if (m_Points != null && refStroke.m_Points != null )
            {
                if (m_Points.Length == refStroke.m_Points.Length)
                {

                    bSameStroke = m_Points[0].Equals(refStroke.m_Points[0]) &&
                        m_Points.Last().Equals(refStroke.m_Points.Last());
                }
            }
            else  if(m_BezierPoints != null && refStroke.m_BezierPoints != null )
            {
                if (m_BezierPoints.Length == refStroke.m_BezierPoints.Length)
                {
                    bSameStroke = m_BezierPoints[0].Equals(refStroke.m_BezierPoints[0]) &&
                     m_BezierPoints.Last().Equals(refStroke.m_BezierPoints.Last());
                }
            }
            return bSameStroke;

        }

		/// <summary>
		/// Unlike Clone, the new stroke comes from ink.CreateStroke and gets only the points and
		/// cloned attributes, with no extended properties or Id. It needs a non-null
		/// DrawingAttributes.
		/// </summary>
		public object Copy(Ink ink)
		{
            Stroke stroke = ink.CreateStroke(this.GetPoints());
            stroke.DrawingAttributes = (DrawingAttributes)DrawingAttributes.Clone();
            return stroke;
        }

        //scale and translate>>
        public void ScaleAndTranslate(float scaleX, float scaleY, float transX = 0, float transY = 0)
        {
            if (m_Points != null)
            {
                for (int index = 0; index < m_Points.Length; index++)
                {
                    m_Points[index].X = m_Points[index].X * (scaleX) + transX;
                    m_Points[index].Y = m_Points[index].Y * (scaleY) + transY;
                }
            }

            if (m_BezierPoints != null)
            {
                for (int index = 0; index < m_BezierPoints.Length; index++)
                {
                    m_BezierPoints[index].X = m_BezierPoints[index].X * (scaleX) + transX;
                    m_BezierPoints[index].Y = m_BezierPoints[index].Y * (scaleY) + transY;
                }
            }
        }//end scale and translate.

        //Deserialization constructor.
        public Stroke(SerializationInfo info, StreamingContext context)
        {
            //Get the set of serialized members back from the SerializationInfo
            try
            {
                // Each read has its own try, so a stroke written without points or Bezier points
                // leaves that field null.
                m_Points = ((Point[])info.GetValue("Points", typeof(Point[])));
            }
            catch
            {
            }
            try
            {
                m_BezierPoints = ((Point[])info.GetValue("Bezier", typeof(Point[])));
            }
            catch
            {
            }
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

            try
            {
                // Attributes are written only when non-null, so a missing key leaves
                // DrawingAttributes null.
                DrawingAttributes = (DrawingAttributes)info.GetValue("Attributes", typeof(DrawingAttributes));
            }
            catch
            {
            }
            // Not wrapped in a try: GetObjectData always writes "Id", and its absence throws
            // SerializationException.
            Id = info.GetInt32("Id");
        }
        /// <summary>
        /// Runs after the whole object graph is deserialized. It adds the ARROW_OLD_STROKEID
        /// property from Id if absent, and replaces any width below 10 with 4 / InkWidthScale
        /// (about 90.9). Widths of 10 or more are kept.
        /// </summary>
        [OnDeserialized]
        void SetValuesOnDeserialized(StreamingContext context)
        {
            //backwards compatibility for using the InkDefines.ARROW_OLD_STROKEID >>
            if (!this.ExtendedProperties.Contains(InkDefines.ARROW_OLD_STROKEID))
            {
                this.ExtendedProperties.Add(InkDefines.ARROW_OLD_STROKEID, Id);
            }

            //re-assign sizes as the WPF app uses wider scales
            if (this.DrawingAttributes != null && this.DrawingAttributes.Width < 10)
            {
                //adjust strokewidth for sizing
                this.DrawingAttributes.Width = 4.0f;
                this.DrawingAttributes.Width = this.DrawingAttributes.Width / InkWidthScale;
            }

        }
        /// <summary>
        /// Writing changes the stroke itself. It may add the ARROW_OLD_STROKEID property and may
        /// reset a width under 10 to about 90.9 before the attributes are stored. Because 90.9 is
        /// above 10, a second serialization leaves the width alone.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (m_Points != null)
            {
                info.AddValue("Points", m_Points);
            }
            if (m_BezierPoints != null)
            {
                info.AddValue("Bezier", m_BezierPoints);
            }
            info.AddValue("Id", Id);
            if (this.ExtendedProperties != null)
            {
                //backwards compatibility for using the InkDefines.ARROW_OLD_STROKEID >>
                if (!this.ExtendedProperties.Contains(InkDefines.ARROW_OLD_STROKEID))
                {
                    this.ExtendedProperties.Add(InkDefines.ARROW_OLD_STROKEID, Id);
                }
                info.AddValue("ExtendedProperties", this.ExtendedProperties);
            }
            //re-assign sizes as the WPF app uses wider scales
            if (this.DrawingAttributes != null && this.DrawingAttributes.Width < 10)
            {
                //adjust strokewidth for sizing
                this.DrawingAttributes.Width = 4.0f;
                this.DrawingAttributes.Width = this.DrawingAttributes.Width / InkWidthScale;
            }
            if (this.DrawingAttributes != null)
            {
                info.AddValue("Attributes", this.DrawingAttributes);
            }
        }
    }
}
