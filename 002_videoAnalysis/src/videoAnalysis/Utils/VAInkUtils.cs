using System;
using System.Collections.Generic;
using System.Windows.Ink;
using System.Windows;
using System.Windows.Input;

namespace videoAnalysis.Utils
{
	/// <summary>
	/// Splits an ink stroke into dash strokes of DASH_LENGTH separated by gaps of DASH_DISTANCE,
	/// measured along the stroke path in stylus units.
	/// </summary>
	public class VAInkUtils
	{
		const int DASH_LENGTH = 30;	 //Length of dash in HIMETRIC
		const int DASH_DISTANCE = 11; //Length of distance in HIMETRIC

		//Guids of DrawingAttributes for dashed stroke marks
		public static Guid DASHED_STROKE = new Guid("3af23e12-9cac-4fd3-abd9-1e03307184f5");
		public static Guid DASHED_STROKE_PIECE = new Guid("7f8e8f5e-f594-4e82-93bf-fa2da7d8f9de");
		public float Dist(Point p1, Point p2)
		{
			// Returns 0 for equal points, which makes Grad divide by zero and yield NaN or
			// infinity.
			return (float) Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y));
		}

		public Point Grad(Point p1, Point p2)
		{
			Point res = new Point();
			float l = Dist(p1, p2);
			res.X = (p2.X - p1.X) / l;
			res.Y = (p2.Y - p1.Y) / l;
			return res;
		}

		/*
		 * Function accepts any stroke and returns a collection of strokes, which eventually form up the dashed stroke.
		 */
		public List<Stroke> StrokeTearDown(Stroke aSourceStroke, out List<List<Point>> mDashedStrokePoints, bool isArrow)
		{
			List<Stroke> mStrokes = new List<Stroke>();
			float w = 0f; //Current Wall (advance)
			float q = 0f; //Current Line (subtract)

			Point mStartPoint = new Point();
			Point mEndPoint = new Point();

			List<List<Point>> mDashPointCollection = new List<List<Point>>();
			 mDashedStrokePoints = new List<List<Point>>();

			//Create Points collection from Stylus points
			List<Point> mStrokePoints = new List<Point>();
			// For arrows the last three stylus points form the tip, so they are left out of
			// dashing and re-added whole at the end.
			int count = isArrow ? 3 : 0;
			for (int i = 0; i < aSourceStroke.StylusPoints.Count-count; i++)
			{ 
				mStrokePoints.Add(aSourceStroke.StylusPoints[i].ToPoint());
			}

			//Translate to points
			Point[] mStylusPoints = mStrokePoints.ToArray();

			if (mStylusPoints.Length > 0)
			{
				//Setup starting point
				mStartPoint = mStylusPoints[0];

				//Create first Dash collection (We are going to switch between two collections - for even and odd dashes)
				List<Point> mDash = new List<Point>();

				//Itterrrrate that f*cker
				for (int i = 1; i < mStylusPoints.Length; i++)
				{
					//Get a end point
					mEndPoint = mStylusPoints[i];

					//Get current distance
					q = Dist(mStartPoint, mEndPoint);

					// A negative w is gap still owed from the previous segment; it is consumed
					// before any new dash starts.
					if (w < 0)
					{
						// Segment shorter than the owed gap: the whole segment is skipped and the
						// remaining debt shrinks, e.g. w=-8, q=5 gives w=-3.
						if (q <= Math.Abs(w))
						{
							w = -(Math.Abs(w) - q);
							q = 0;
						}
						else
						{
							Point gpx = Grad(mStartPoint, mEndPoint);
							mStartPoint.X += gpx.X * Math.Abs(w);
							mStartPoint.Y += gpx.Y * Math.Abs(w);
							w = 0;
							q = Dist(mStartPoint, mEndPoint);
						}
					}
					while (q > 0)
					{
						// w is the length already drawn in the current dash, so DASH_LENGTH - w is
						// what is left of it; e.g. w=12 leaves 18 units.
						if (q > DASH_LENGTH - w)
						{
							Point gps = Grad(mStartPoint, mEndPoint);
							Point p3 = new Point();
							p3.X = mStartPoint.X + gps.X * (DASH_LENGTH - w);
							p3.Y = mStartPoint.Y + gps.Y * (DASH_LENGTH - w);
							mDash.Add(mStartPoint);
							mDash.Add(p3);
							q -= DASH_LENGTH - w;
							w = 0;
							mStartPoint = p3;
							if (q > DASH_DISTANCE) //Create some distance if it is possible to do so
							{
								Point gpx = Grad(mStartPoint, mEndPoint);
								p3.X = mStartPoint.X + gpx.X * (DASH_DISTANCE);
								p3.Y = mStartPoint.Y + gpx.Y * (DASH_DISTANCE);
								mStartPoint = p3;
								q -= DASH_DISTANCE;
								mDashPointCollection.Add(mDash);
								mDash = new List<Point>();
							}
							else
							{
								// The gap runs past this segment's end, so the shortfall is
								// carried as negative w into the next segment.
								w = -(DASH_DISTANCE - q); //No distance yet
								q = 0;
								mDashPointCollection.Add(mDash);
								mDash = new List<Point>();
							}
						}
						else
						{
							// The dash continues into the next segment, so its partial length
							// accumulates in w.
							mDash.Add(mStartPoint);
							mDash.Add(mEndPoint);
							w += q;
							q = 0;
						}
					}
					mStartPoint = mEndPoint;
				}

				// A final dash shorter than DASH_LENGTH is still open in mDash, so it is added here.
				if (mDash.Count > 0)
				{
					mDashPointCollection.Add(mDash);
				}
				foreach (List<Point> mDashSet in mDashPointCollection)
				{
					System.Drawing.Point[] pts = new System.Drawing.Point[mDashSet.Count];
					List<Point> mDashedPoints = new List<Point>();
					for (int i = 0; i < mDashSet.Count; i++)
					{
						pts[i] = new System.Drawing.Point((int)Math.Round(mDashSet[i].X), (int)Math.Round(mDashSet[i].Y));
						// Converts HIMETRIC to 96 DPI pixels: 2540 HIMETRIC is one inch, so 2540
						// becomes 96.
						mDashedPoints.Add(new Point((mDashSet[i].X * 96) / 2540.0, (mDashSet[i].Y * 96) / 2540.0));
					}
					mDashedStrokePoints.Add(mDashedPoints);
					List<StylusPoint> mDashedStylusPoints = new List<StylusPoint>();
					foreach (System.Drawing.Point sp in pts)
					{
						mDashedStylusPoints.Add(new StylusPoint(sp.X, sp.Y));
					}
					Stroke mDashedStroke = new Stroke(new StylusPointCollection(mDashedStylusPoints));
					mDashedStroke.DrawingAttributes = aSourceStroke.DrawingAttributes.Clone();
					mStrokes.Add(mDashedStroke);
				}

				if (isArrow)
				{
					StylusPointCollection collection = new StylusPointCollection();
					// Requires at least three stylus points when isArrow is true, otherwise the
					// indexing throws.
					collection.Add(aSourceStroke.StylusPoints[aSourceStroke.StylusPoints.Count-1]);
					collection.Add(aSourceStroke.StylusPoints[aSourceStroke.StylusPoints.Count-2]);
					collection.Add(aSourceStroke.StylusPoints[aSourceStroke.StylusPoints.Count-3]);

					Stroke mArrowTip = new Stroke(new StylusPointCollection(collection));
					mArrowTip.DrawingAttributes = aSourceStroke.DrawingAttributes.Clone();
					mStrokes.Add(mArrowTip);
				}
			}
			return mStrokes;
		}
	}
}
