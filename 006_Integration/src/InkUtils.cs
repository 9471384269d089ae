/*
 * Builds derived ink strokes from the points of a drawn stroke: an arrowhead at its end, a
 * perpendicular end mark, dashes, two parallel offset lines and a sine-wave version, plus geometry
 * helpers for path length, distance, segment intersection and chunked Bezier smoothing. Input
 * points are either stroke-space Point values or world-space Vector3 values, and the InkCollector
 * converts between the two and supplies the scale factor that turns the size constants below into
 * ink-space sizes. Each builder ends by asking the given Ink to create the stroke and assigning it
 * a clone of the supplied DrawingAttributes, so returned strokes do not share one attribute object
 * with the caller. CreateArrowInStrokeWorldSpace also returns its three world-space arrow points,
 * in the side-tip-side form that CreateDoubleLineStroke accepts as arrowForIntersection to trim
 * the parallel lines at the arrowhead's edges.
 */
using TaldeLin.Prancheta.TPInk;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

class InkUtils {
    #region Internals

    private const int BEZIER_POINTS = 150;

    #endregion

    #region Fields and Properties

    /// <summary>
    /// Fraction of the total stroke length used as the distance back from the end point when
    /// picking the point that sets the arrow direction; CreateScreenInStroke also uses it as its
    /// fraction for longer strokes.
    /// </summary>
    private static float ARROW_PERCENTAGE_LENGTH = 0.05f;
    /// <summary>
    /// Stroke-length threshold in Point units above which CreateScreenInStroke switches its
    /// reference fraction from 0.3 to ARROW_PERCENTAGE_LENGTH.
    /// </summary>
    private static float ARROW_MINLENGTH_TOUSER_PERCENTAGE_LENGTH = 0.05f;

    /// <summary>
    /// 30 degrees in radians; each arrowhead side is the stroke's end direction rotated by plus and
    /// minus this angle around the tip.
    /// </summary>
    private static float ARROW_ANGLE = 30f * (float)Math.PI / 180;
    /// <summary>
    /// Lower and upper bounds for an arrowhead side length before they are multiplied by
    /// GetInkCollectorScaleToInkSpace.
    /// </summary>
    public static float MIN_ARROWLENGTH_INPIXELSPACE = (float) 0.01;
    public static float MAX_ARROWLENGTH_INPIXELSPACE = (float) 0.02;

    /// <summary>
    /// Side length of the end mark, multiplied by the collector scale; the quarter-turn angle below
    /// makes both sides perpendicular to the stroke, so together they form a bar across the end.
    /// </summary>
    private static float SCREEN_SYMBOL_INPIXELSPACE = (float) 0.02F; 
    private static float SCREEN_SYMBOL_ANGLE = (float)Math.PI / 2;

    /// <summary>
    /// Distance of each parallel line from the source stroke, multiplied by distMult in
    /// CreateDoubleLineStroke.
    /// </summary>
    public static float SCREEN_DOUBLELINE_DISPLACEMENT = (float) 0.02;

    public static float DASH_LENGTH = (float) 0.02;
    public static float DASH_SPACE = (float) 0.005;

    /// <summary>
    /// Path length of one sine block before scaling; the amplitude bounds and the reserved straight
    /// length below are scaled the same way in CreateSineWaveStroke.
    /// </summary>
    const double SINE_MAX_LENGTH = (0.04f);
    public const double SINE_AMP_LENGTH = (0.015f); // + altura
    public const double SINE_MIN_AMP_LENGTH = (0.005f);
    public const float SINE_LINE_LENGTH = (float)0.02; // = 20px, da linha laranja

    public static float DEFAULT_INK_Z = float.MinValue;

    #endregion

    #region Static Methods
    /// <summary>
    /// Uses 5% of the path length as the reference distance and passes the unscaled size bounds,
    /// which the core overload then multiplies by the collector scale.
    /// </summary>
    public static Stroke CreateArrowInStroke(Point[] aStrokePoints, Ink aSourceInk, DrawingAttributes a_Attr, InkCollector collector)
    {
        float strokeLength = CalculateStrokeLenght(aStrokePoints);

        return CreateArrowInStroke(aStrokePoints, aSourceInk, a_Attr, MAX_ARROWLENGTH_INPIXELSPACE, MIN_ARROWLENGTH_INPIXELSPACE, ARROW_PERCENTAGE_LENGTH * strokeLength, collector);
    }

    /// <summary>
    /// Scales the bounds here because CreateArrowInStrokeWorldSpace uses them as given, and widens
    /// both by four times additionalArrowLength. Example with ratio 1 and additionalArrowLength
    /// 0.005: max 0.02+0.02 = 0.04, min 0.01+0.02 = 0.03.
    /// </summary>
    public static Stroke CreateArrowInStroke(Vector3[] aStrokePoints, Ink aSourceInk, DrawingAttributes a_Attr, InkCollector collector, float additionalArrowLength, out Vector3[] pointsInWorldSpace)
    {
        float ratio = collector.GetInkCollectorScaleToInkSpace();
        float strokeLength = CalculateStrokeLenghtInWorldSpace(aStrokePoints);

        return CreateArrowInStrokeWorldSpace(aStrokePoints, aSourceInk, a_Attr, MAX_ARROWLENGTH_INPIXELSPACE * ratio + additionalArrowLength * 4f, MIN_ARROWLENGTH_INPIXELSPACE * ratio + additionalArrowLength * 4f, ARROW_PERCENTAGE_LENGTH * strokeLength, collector, out pointsInWorldSpace);
    }

    /// <summary>
    /// Takes the last point as the tip, walks back to the first point whose straight-line distance
    /// from it reaches a_ReferenceInInkSpace, rotates the tip-to-that-point vector by plus and
    /// minus ARROW_ANGLE, and clamps the side length into the scaled min/max range. The stroke is
    /// side, tip, side. Returns null for fewer than two points.
    /// </summary>
    public static Stroke CreateArrowInStroke(Point[] aStrokePoints, Ink aSourceInk, DrawingAttributes a_Attr, float a_MaxArrowSize, float a_MinArrowSize, float a_ReferenceInInkSpace, InkCollector collector)
    {
        Point[] lPoints = aStrokePoints;
        Point[] lReference = new Point[2];
        Vector3[] lArrowPoints = new Vector3[3];
        Point[] lArrowPointsVector = new Point[3];

        // At least two points are needed to get a direction for the arrow.
        if (lPoints.Length<2)
        {
            return null;
        }

        lReference[0] = lPoints[lPoints.Length - 1];

        if (lPoints.Length > 2)
        {
            for (int i=lPoints.Length-2;i>=0;i--)
            {
                float len = (float)Math.Sqrt(Math.Pow(lPoints[i].X - lReference[0].X, 2) + Math.Pow(lPoints[i].Y - lReference[0].Y, 2));

                if (len >= a_ReferenceInInkSpace)
                {
                    lReference[1] = lPoints[i];
                    break;
                }
            }
        } else
        {
            // With exactly two points the tip is the last point and the base is the first, with no
            // distance check.
            lReference[0] = lPoints[1];
            lReference[1] = lPoints[0];
        }

        // Rotation and size clamping run in world space, the same units as the scaled size bounds.
        Vector3 a = collector.GetPointInWorldSpace(lReference[0]);
        Vector3 z = collector.GetPointInWorldSpace(lReference[1]);

        // Standard 2D rotation of (z - a) about a; the z coordinate of the side points stays 0
        // because the array elements start zeroed.
        lArrowPoints[0].x = (float)(Math.Cos(ARROW_ANGLE) * (z.x - a.x) - Math.Sin(ARROW_ANGLE) * (z.y - a.y) + a.x);
        lArrowPoints[0].y = (float)(Math.Sin(ARROW_ANGLE) * (z.x - a.x) + Math.Cos(ARROW_ANGLE) * (z.y - a.y) + a.y);

        // Rotating by the negative angle gives the mirror side.
        lArrowPoints[2].x = (float)(Math.Cos(-1 * ARROW_ANGLE) * (z.x - a.x) - Math.Sin(-1 * ARROW_ANGLE) * (z.y - a.y) + a.x);
        lArrowPoints[2].y = (float)(Math.Sin(-1 * ARROW_ANGLE) * (z.x - a.x) + Math.Cos(-1 * ARROW_ANGLE) * (z.y - a.y) + a.y);

        // The tip is the middle point so the stroke runs from one side through the tip to the
        // other.
        lArrowPoints[1] = a;
        float lineLength;

        // Bounds are scaled here, so callers pass unscaled values.
        a_MinArrowSize *= collector.GetInkCollectorScaleToInkSpace();
        a_MaxArrowSize *= collector.GetInkCollectorScaleToInkSpace();

        // Rotation keeps length, so both sides are as long as the tip-to-reference vector and
        // measuring one is enough.
        lineLength = (float)Math.Sqrt(Math.Pow(lArrowPoints[1].x - lArrowPoints[0].x, 2) + Math.Pow(lArrowPoints[1].y - lArrowPoints[0].y, 2));

        // A zero-length side is left unchanged, which also keeps the ratio below from dividing by
        // zero.
        if (lineLength > a_MaxArrowSize || (lineLength < a_MinArrowSize && lineLength != 0))
        {
            float vectorSizeX = lArrowPoints[0].x - a.x;
            float vectorSizeY = lArrowPoints[0].y - a.y;

            float ratio;

            // Example: side 0.05 with max 0.02 gives ratio 0.4, shrinking both sides to 0.02 along
            // the same directions.
            if (lineLength > a_MaxArrowSize)
            {
                ratio =  a_MaxArrowSize / lineLength;
            }else
            {
                ratio = a_MinArrowSize / lineLength;
            }

            lArrowPoints[0].x= a.x + (vectorSizeX * ratio);
            lArrowPoints[0].y = a.y + (vectorSizeY * ratio);

            vectorSizeX = lArrowPoints[2].x - a.x;
            vectorSizeY = lArrowPoints[2].y - a.y;

            lArrowPoints[2].x = a.x + (vectorSizeX * ratio);
            lArrowPoints[2].y = a.y + (vectorSizeY * ratio);
        }

        // Converted back to stroke space, the space the Ink creates strokes in.
        lArrowPointsVector[0] = collector.GetPointInStrokeSpace(lArrowPoints[0]);
        lArrowPointsVector[1] = collector.GetPointInStrokeSpace(lArrowPoints[1]);
        lArrowPointsVector[2] = collector.GetPointInStrokeSpace(lArrowPoints[2]);

        Stroke retStroke = aSourceInk.CreateStroke(lArrowPointsVector);

        retStroke.DrawingAttributes = (DrawingAttributes)a_Attr.Clone();

        return retStroke;
    }

    /// <summary>
    /// Same arrowhead construction as the Point overload, but the input is already in world space
    /// and the size bounds are used exactly as passed, without multiplying by the collector scale.
    /// The three world-space arrow points are returned through pointsInWorldSpace, which is null
    /// whenever the method returns null.
    /// </summary>
    public static Stroke CreateArrowInStrokeWorldSpace(Vector3[] sourceStroke, Ink aSourceInk, DrawingAttributes a_Attr, float a_MaxArrowSizeInSpace, float a_MinArrowSizeInSpace, float a_ReferenceInInkSpace, InkCollector collector, out Vector3[] pointsInWorldSpace)
    {
        if(sourceStroke.Length<2)
        {
            pointsInWorldSpace = null;
            return null;
        }

        Vector3[] refPoints = new Vector3[2];
        float referenceSize = 0;

        refPoints[0] = sourceStroke[sourceStroke.Length - 1];

        if (sourceStroke.Length > 2)
        {
            for (int i = sourceStroke.Length - 2; i >= 0; i--)
            {
                referenceSize = (float) Math.Sqrt(Math.Pow(sourceStroke[i].x - refPoints[0].x, 2) + Math.Pow(sourceStroke[i].y - refPoints[0].y, 2));

                if (referenceSize >= a_ReferenceInInkSpace)
                {
                    refPoints[1] = sourceStroke[i];
                    break;
                }
            }
        }
        else
        {
            refPoints[0] = sourceStroke[1];
            refPoints[1] = sourceStroke[0];
        }

        Vector3 a = refPoints[0];
        Vector3 z = refPoints[1];

        Vector3[] lArrowPoints = new Vector3[3];

        lArrowPoints[0].x = (float)(Math.Cos(ARROW_ANGLE) * (z.x - a.x) - Math.Sin(ARROW_ANGLE) * (z.y - a.y) + a.x);
        lArrowPoints[0].y = (float)(Math.Sin(ARROW_ANGLE) * (z.x - a.x) + Math.Cos(ARROW_ANGLE) * (z.y - a.y) + a.y);

        lArrowPoints[2].x = (float)(Math.Cos(-1 * ARROW_ANGLE) * (z.x - a.x) - Math.Sin(-1 * ARROW_ANGLE) * (z.y - a.y) + a.x);
        lArrowPoints[2].y = (float)(Math.Sin(-1 * ARROW_ANGLE) * (z.x - a.x) + Math.Cos(-1 * ARROW_ANGLE) * (z.y - a.y) + a.y);

        lArrowPoints[1] = a;

        // referenceSize is reused here to hold the side length.
        referenceSize = (float)Math.Sqrt(Math.Pow(lArrowPoints[1].x - lArrowPoints[0].x, 2) + Math.Pow(lArrowPoints[1].y - lArrowPoints[0].y, 2));

        //Limit Size
        if (referenceSize > a_MaxArrowSizeInSpace || (referenceSize < a_MinArrowSizeInSpace && referenceSize != 0))
        {
            float vectorSizeX = lArrowPoints[0].x - a.x;
            float vectorSizeY = lArrowPoints[0].y - a.y;

            float ratio;

            if (referenceSize > a_MaxArrowSizeInSpace)
            {
                ratio = a_MaxArrowSizeInSpace / referenceSize;
            }
            else
            {
                ratio = a_MinArrowSizeInSpace / referenceSize;
            }

            lArrowPoints[0].x = a.x + (vectorSizeX * ratio);
            lArrowPoints[0].y = a.y + (vectorSizeY * ratio);

            vectorSizeX = lArrowPoints[2].x - a.x;
            vectorSizeY = lArrowPoints[2].y - a.y;

            lArrowPoints[2].x = a.x + (vectorSizeX * ratio);
            lArrowPoints[2].y = a.y + (vectorSizeY * ratio);
        }

        // All three points are converted to stroke space in one call.
        Stroke retStroke = aSourceInk.CreateStroke(collector.GetPointsInStrokeSpace(lArrowPoints));

        // The same array used to build the stroke is handed out, still in world coordinates, for
        // intersection tests.
        pointsInWorldSpace = lArrowPoints;

        retStroke.DrawingAttributes = (DrawingAttributes)a_Attr.Clone();

        return retStroke;
    }

    /// <summary>
    /// Splits the stroke into separate dash strokes. It measures the path length, adjusts dash and
    /// gap lengths so the pattern fills the stroke evenly, then walks the points, cutting segments
    /// by interpolation at each dash or gap boundary. aDashDistance only affects the block count;
    /// when there is room for blocks the gap becomes a quarter of the dash. points[0] is read, so
    /// at least one point is required.
    /// </summary>
    public static List<Stroke> CreateDashedStroke(Point[] aSourceStrokePoints, Ink aSourceInk, DrawingAttributes a_Attr, float aDashLength,float aDashDistance)
    {
        List<Stroke> retStrokes = new List<Stroke>();
        
        float currentDist = 0;
        Point last;
        Point current;

        List<List<Point>> dashedLists = new List<List<Point>>();

        Point[] points = aSourceStrokePoints;

        last = points[0];

        float totalDist = 0;

        for(int i=1;i<points.Length;i++)
        {
            current = points[i];

            totalDist += Dist(last, current);

            last = current;
        }

        float fixedLength = aDashLength;
        float fixedDist = aDashDistance;

        // Number of dash-plus-gap blocks that fit after reserving one dash for the end.
        float numberOfTotalBlocks = (totalDist - fixedLength) / (fixedDist + fixedLength);

        // Too short for a pattern: one dash covers the whole stroke.
        if (numberOfTotalBlocks <= 0.5f)
        {
            fixedLength = totalDist;
        }
        else
        {
            // Example: total 1.0, dash 0.1, gap 0.025 gives blocks 0.9/0.125 = 7.2, rounded from
            // 7.7 to 8; dash = 1/(1+1.25*8) = 0.0909 and gap = 0.0227.
            numberOfTotalBlocks=Mathf.Round(numberOfTotalBlocks + 0.5f);
            // With the gap at a quarter dash, n blocks take 1.25n dashes and the final dash one
            // more, so the pattern fills the total exactly.
            fixedLength = totalDist / ((float)1 + (float)1.25 * numberOfTotalBlocks);
            fixedDist = fixedLength/4;
        }

        last = points[0];

        List<Point> curSegment = new List<Point>();

        // Distance already covered inside the current dash or gap.
        float middle = 0;

        int index = 1;

        // Walk position, which can be an interpolated point between two source points, so
        // distances are measured from here rather than from points[index - 1].
        Point newLast = points[0];

        bool isLine = true;

        curSegment.Add(newLast);

        while (index < points.Length)
        {
            current = points[index];
            currentDist = Dist(newLast,current);

            if (isLine)
            {
                //LINE CODE
                if (currentDist + middle >= fixedLength)
                {
                    // Example: fixedLength 0.09, middle 0.05 and segment 0.08 give ratio 0.5, a
                    // cut halfway; index is not advanced, so the rest of the same segment is
                    // measured next.
                    float ratio = (fixedLength - middle) / currentDist;

                    Point fakeLast;

                    // Exact fit: the source point itself is the boundary and the walk moves past
                    // it.
                    if (ratio == 1)
                    {
                        fakeLast = current;
                        index++;
                    }
                    else
                    {
                        fakeLast = new Point();
                        fakeLast.X = Mathf.Lerp(newLast.X, current.X, ratio);
                        fakeLast.Y = Mathf.Lerp(newLast.Y, current.Y, ratio);
                    }

                    curSegment.Add(fakeLast);
                    newLast = fakeLast;

                    isLine = false;

                    currentDist = 0;
                    middle = 0;

                    // The finished dash is stored; curSegment stays null during the gap, so gap
                    // points are not collected.
                    dashedLists.Add(curSegment);
                    curSegment = null;
                }
                else
                {
                    newLast = current;
                    curSegment.Add(current);
                    index++;
                    middle += currentDist;
                }
            }
            else {
                //SPACE CODE

                if (currentDist + middle >= fixedDist) {
                    float ratio = (fixedDist - middle) / currentDist;

                    Point fakeLast;

                    if (ratio == 1)
                    {
                        fakeLast = current;
                        index++;
                    }
                    else
                    {
                        fakeLast = new Point();
                        fakeLast.X = Mathf.Lerp(newLast.X, current.X, ratio);
                        fakeLast.Y = Mathf.Lerp(newLast.Y, current.Y, ratio);
                    }

                    // End of a gap: a new dash starts at the cut point.
                    curSegment = new List<Point>();
                    curSegment.Add(fakeLast);
                    newLast = fakeLast;

                    isLine = true;

                    currentDist = 0;
                    middle = 0;
                }
                else
                {
                    newLast = current;
                    index++;
                    middle += currentDist;
                }
            }
        }

        // Ending inside a dash closes it at the final source point; ending inside a gap leaves
        // curSegment null and adds nothing. A single-point dash is dropped.
        if (curSegment != null)
        {
            if (!curSegment.Last().Equals((points[points.Length - 1])))
            {
                curSegment.Add(points[points.Length - 1]);
            }
            
            if (curSegment.Count > 1)
            {
                dashedLists.Add(curSegment);
            }
        }

        foreach(List<Point> p in dashedLists)
        {
            if (p.Count > 0)
            {
                Point[] actPoints = p.ToArray();

                Stroke retStroke = aSourceInk.CreateStroke(actPoints);

                retStroke.DrawingAttributes = (DrawingAttributes)a_Attr.Clone();

                retStrokes.Add(retStroke);
            }
        }

        return retStrokes;
    }

    /// <summary>
    /// Returns null for a null stroke; otherwise uses the stroke's own points and attributes.
    /// </summary>
    public static Stroke CreateScreenInStroke(Stroke aStroke, Ink aSourceInk, InkCollector collector)
    {
        if (aStroke==null)
        {
            return null;
        }

        return CreateScreenInStroke(aStroke.GetPoints(), aSourceInk, aStroke.DrawingAttributes, collector);
    }
    
    /// <summary>
    /// Builds a bar across the stroke's end: like the arrow, but the sides are rotated a quarter
    /// turn, and their length is always set to SCREEN_SYMBOL_INPIXELSPACE times the collector scale
    /// instead of being clamped. The reference point is chosen by its distance from the end as a
    /// fraction of the total path length.
    /// </summary>
    public static Stroke CreateScreenInStroke(Point[] aStrokePoints, Ink aSourceInk, DrawingAttributes a_Attr, InkCollector collector)
    {
        // Example: a path of 0.04 is not above the 0.05 threshold, so it keeps 0.3 and needs a
        // reference point at least 0.012 from the end; a path of 1.0 uses 0.05, needing 0.05.
        float ARROW_Percentage = 0.3f;

        Point[] lPoints = aStrokePoints;
        Point[] lReference = new Point[2];
        Vector3[] lArrowPoints = new Vector3[3];
        Point[] lArrowPointsVector = new Point[3];

        float lenght;

        if (lPoints.Length < 2)
        {
            return null;
        }

        lenght = CalculateStrokeLenght(lPoints);

        if(lenght>ARROW_MINLENGTH_TOUSER_PERCENTAGE_LENGTH)
        {
            ARROW_Percentage = ARROW_PERCENTAGE_LENGTH;
        }

        lReference[0] = lPoints[lPoints.Length - 1];

        if (lPoints.Length > 2)
        {
            for (int i = lPoints.Length - 2; i >= 0; i--)
            {
                float len = (float)Math.Sqrt(Math.Pow(lPoints[i].X - lReference[0].X, 2) + Math.Pow(lPoints[i].Y - lReference[0].Y, 2));

                // Straight-line distance from the end, as a share of the whole path length.
                if ((len / lenght) >= ARROW_Percentage)
                {
                    lReference[1] = lPoints[i];
                    break;
                }
            }
        }
        else
        {
            lReference[0] = lPoints[1];
            lReference[1] = lPoints[0];
        }

        Vector3 a = collector.GetPointInWorldSpace(lReference[0]);
        Vector3 z = collector.GetPointInWorldSpace(lReference[1]);

        lArrowPoints[0].x = (float)(Math.Cos(SCREEN_SYMBOL_ANGLE) * (z.x - a.x) - Math.Sin(SCREEN_SYMBOL_ANGLE) * (z.y - a.y) + a.x);
        lArrowPoints[0].y = (float)(Math.Sin(SCREEN_SYMBOL_ANGLE) * (z.x - a.x) + Math.Cos(SCREEN_SYMBOL_ANGLE) * (z.y - a.y) + a.y);

        lArrowPoints[2].x = (float)(Math.Cos(-1 * SCREEN_SYMBOL_ANGLE) * (z.x - a.x) - Math.Sin(-1 * SCREEN_SYMBOL_ANGLE) * (z.y - a.y) + a.x);
        lArrowPoints[2].y = (float)(Math.Sin(-1 * SCREEN_SYMBOL_ANGLE) * (z.x - a.x) + Math.Cos(-1 * SCREEN_SYMBOL_ANGLE) * (z.y - a.y) + a.y);

        lArrowPoints[1] = a;

        // lenght is reused for the side length, which equals the tip-to-reference distance because
        // rotation keeps length.
        lenght = (float)Math.Sqrt(Math.Pow(lArrowPoints[1].x - lArrowPoints[0].x, 2) + Math.Pow(lArrowPoints[1].y - lArrowPoints[0].y, 2));

        float vectorSizeX = lArrowPoints[0].x - a.x;
        float vectorSizeY = lArrowPoints[0].y - a.y;
        // Example: scale 1 and a side length of 0.1 give ratio 0.2, so each side ends 0.02 from
        // the tip whatever the stroke's size.
        float ratio = (SCREEN_SYMBOL_INPIXELSPACE * collector.GetInkCollectorScaleToInkSpace()) / lenght;

        lArrowPoints[0].x = a.x + (vectorSizeX * ratio);
        lArrowPoints[0].y = a.y + (vectorSizeY * ratio);

        vectorSizeX = lArrowPoints[2].x - a.x;
        vectorSizeY = lArrowPoints[2].y - a.y;

        lArrowPoints[2].x = a.x + (vectorSizeX * ratio);
        lArrowPoints[2].y = a.y + (vectorSizeY * ratio);

        lArrowPoints[1] = a;

        lArrowPointsVector[0] = collector.GetPointInStrokeSpace(lArrowPoints[0]);
        lArrowPointsVector[1] = collector.GetPointInStrokeSpace(lArrowPoints[1]);
        lArrowPointsVector[2] = collector.GetPointInStrokeSpace(lArrowPoints[2]);

        Stroke retStroke = aSourceInk.CreateStroke(lArrowPointsVector);

        retStroke.DrawingAttributes = (DrawingAttributes)a_Attr.Clone();

        return retStroke;
    }

    /// <summary>
    /// For each segment between two distinct points it takes the unit left normal (-dy, dx) and
    /// offsets the segment's end point both ways by SCREEN_DOUBLELINE_DISPLACEMENT times distMult;
    /// the first segment also offsets its start. An interior point therefore takes the normal of
    /// its incoming segment. If a three-point arrowhead is given, each line is cut where it meets
    /// the arrow's sides. Returns the up stroke, then the down stroke.
    /// </summary>
    public static List<Stroke> CreateDoubleLineStroke(Vector3[] aStrokePoints, Ink aSourceInk, DrawingAttributes a_Attr, InkCollector collector, float distMult, Vector3[] arrowForIntersection)
    {
        List<Stroke> retStrokes = new List<Stroke>();

        List<Vector3> up = new List<Vector3> ();
        List<Vector3> down = new List<Vector3> ();

        // Set to true once that side has found its intersection with the arrowhead.
        bool upEnough = false;
        bool downEnough = false;

        for (int i = 0; i < aStrokePoints.Length - 1; i++)
        {
            if (aStrokePoints[i + 1] != aStrokePoints[i])
            {
                // Example: segment (0,0) to (1,0) gives diff (0,1), so up points move +y and down
                // points -y by 0.02 times distMult.
                Vector2 diff = new Vector2(-1.0f * (aStrokePoints[i + 1].y - aStrokePoints[i].y),
                    aStrokePoints[i + 1].x - aStrokePoints[i].x).normalized;

                if (i == 0)
                {
                    Vector3 firstUpPoint = aStrokePoints[i] + new Vector3(diff.x, diff.y, 0) * SCREEN_DOUBLELINE_DISPLACEMENT * distMult;
                    Vector3 firstDownPoint = aStrokePoints[i] - new Vector3(diff.x, diff.y, 0) * SCREEN_DOUBLELINE_DISPLACEMENT * distMult;

                    up.Add(firstUpPoint);
                    down.Add(firstDownPoint);
                }

                Vector3 upPoint = aStrokePoints[i + 1] + new Vector3(diff.x, diff.y, 0) * SCREEN_DOUBLELINE_DISPLACEMENT * distMult;
                Vector3 downPoint = aStrokePoints[i + 1] - new Vector3(diff.x, diff.y, 0) * SCREEN_DOUBLELINE_DISPLACEMENT * distMult;

                up.Add(upPoint);
                down.Add(downPoint);
            }
        }

        // The arrowhead is side, tip, side; its two sides are the segments tested against.
        if(arrowForIntersection!=null && arrowForIntersection.Length == 3)
        {
            upEnough = false;
            downEnough = false;

            int lastIndexUp = -1;
            int lastIndexDown = -1;

            // Walks each offset line backward from its end, testing every segment against the
            // first arrow side and then the second; the first hit replaces that segment's end
            // point with the intersection, whose z is 0 after the Vector2 to Vector3 conversion.
            for(int i=up.Count-1;i>0;i--)
            {
                Vector2 newPoint;

                if (!upEnough)
                {
                    //Check UP
                    newPoint = GetIntersection(up[i - 1], up[i], arrowForIntersection[0], arrowForIntersection[1], out upEnough);
                    
                    if (upEnough)
                    {
                        lastIndexUp=i;
                        up[i] = newPoint;
                    }
                    else
                    {
                        newPoint = GetIntersection(up[i - 1], up[i], arrowForIntersection[1], arrowForIntersection[2], out upEnough);

                        if (upEnough)
                        {
                            lastIndexUp = i;
                            up[i] = newPoint;
                        }
                    }
                }

                if (!downEnough)
                {
                    //Check DOWN
                    newPoint = GetIntersection(down[i - 1], down[i], arrowForIntersection[0], arrowForIntersection[1], out downEnough);

                    if (downEnough)
                    {
                        lastIndexDown = i;
                        down[i] = newPoint;
                    } else
                    {
                        newPoint = GetIntersection(down[i - 1], down[i], arrowForIntersection[1], arrowForIntersection[2], out downEnough);

                        if (downEnough)
                        {
                            lastIndexDown = i;
                            down[i] = newPoint;
                        }
                    }
                }

                // Both flags are plain bools, so the non-short-circuit & gives the same result as
                // &&.
                if (upEnough & downEnough)
                {
                    break;
                }
            }

            // Points after the intersection are removed so the line stops at the arrow's edge; no
            // trimming happens for a hit at index 1 or for no hit.
            if(lastIndexUp>1 && lastIndexUp + 1 < up.Count)
            {
                up.RemoveRange(lastIndexUp+1, up.Count - (lastIndexUp + 1));
            }

            if (lastIndexDown > 1 && lastIndexDown + 1 < down.Count)
            {
                down.RemoveRange(lastIndexDown + 1, down.Count - (lastIndexDown + 1));
            }
        }

        // Offset lines are built in world space and converted to stroke space only here.
        Stroke sideStroke = aSourceInk.CreateStroke(collector.GetPointsInStrokeSpace(up.ToArray()));

        sideStroke.DrawingAttributes = (DrawingAttributes)a_Attr.Clone();

        retStrokes.Add(sideStroke);

        sideStroke = aSourceInk.CreateStroke(collector.GetPointsInStrokeSpace(down.ToArray()));

        sideStroke.DrawingAttributes = (DrawingAttributes)a_Attr.Clone();

        retStrokes.Add(sideStroke);

        return retStrokes;
    }

    /// <summary>
    /// Walks the stroke cutting it into blocks of fixedMaxBlockLength measured along the path, and
    /// hands each block's points with a clamped amplitude to SineWaveVector.AddBlock. Once the last
    /// segment is reached or totalBlocks blocks are done, only the final stroke point is added,
    /// ending with a straight piece. The stroke is built from sw.m_InternalPoints. aStrokePoints[1]
    /// is read, so at least two points are needed.
    /// </summary>
    public static Stroke CreateSineWaveStroke(Vector3[] aStrokePoints, Ink aSourceInk, DrawingAttributes a_Attr, InkCollector collector)
    {
        Stroke newStroke = null;
        float referenceSize = CalculateStrokeLenghtInWorldSpace(aStrokePoints);
        
        float scaleToInkSpace = collector.GetInkCollectorScaleToInkSpace();

        bool keepMarking = true;

        float actBlockSize = 0;
        float actRatioSize = 0;

        // Walk position, which can be a cut point inside a segment.
        Vector3 lastPositionOfSegment = aStrokePoints[0];

        int actPoint = 1;

        List<Vector3> actBlockPoints = new List<Vector3>();

        SineWaveVector sw = new SineWaveVector();
        float fixedSmallestLineLength = SINE_LINE_LENGTH * scaleToInkSpace; //20 FIXA
        float fixedMaxBlockLength = (float)SINE_MAX_LENGTH * scaleToInkSpace; //40 VARIAVEL
        // Number of full blocks that fit after reserving one fixedSmallestLineLength. Example with
        // scale 1 and length 0.13: (0.13-0.02)/0.04 = 2.75, truncated to 2. Once totalRatio reaches
        // this count, the rest of the stroke becomes one straight end piece.
        float totalBlocks = (float)Math.Truncate((referenceSize - fixedSmallestLineLength) / fixedMaxBlockLength);
        float totalRatio = 0;

        float fixedSineSize = (float)SINE_AMP_LENGTH * scaleToInkSpace; //15 VARIAVEL
        float fixedMinSineSize = (float)SINE_MIN_AMP_LENGTH * scaleToInkSpace; //5 FIXA

        while (keepMarking)
        {
            float newLength = (float)Math.Sqrt(Math.Pow(aStrokePoints[actPoint].x - lastPositionOfSegment.x, 2) + Math.Pow(aStrokePoints[actPoint].y - lastPositionOfSegment.y, 2));

            // Each pass adds the current walk position to the open block, including the pass that
            // closes it.
            actBlockPoints.Add(lastPositionOfSegment);

            actBlockSize += newLength;
            actRatioSize += newLength;

            // A block closes when it is full, when the last segment is reached, or when the block
            // count is used up.
            if (actBlockSize >= fixedMaxBlockLength || actPoint == aStrokePoints.Length - 1 || totalRatio == totalBlocks)
            {
                //THE LINE ENDED WITHOUT FULL BLOCK
                if ((actPoint == aStrokePoints.Length - 1 && actBlockSize <= fixedMaxBlockLength) || totalRatio == totalBlocks)
                {
                    // End piece: only the last point goes into the sine output, so the tail is
                    // straight.
                    sw.AddPoint(new Vector3(aStrokePoints[aStrokePoints.Length - 1].x, aStrokePoints[aStrokePoints.Length - 1].y));
                    actBlockPoints.Add(aStrokePoints[aStrokePoints.Length - 1]);
                    keepMarking = false;
                }
                else
                {
                    //THE END OF A BLOCK
                    double size = fixedMaxBlockLength;

                    Vector3 fix;

                    fix = new Vector3();

                    // Share of the current segment needed to make the block exactly
                    // fixedMaxBlockLength. Example: block 0.04, 0.03 before this segment, segment
                    // 0.02 gives (0.04-0.03)/0.02 = 0.5; actPoint is not advanced, so the next
                    // pass measures from the cut point.
                    float segmentFraction = (((float)size - (actBlockSize - newLength)) / newLength);
                    
                    fix.x = lastPositionOfSegment.x + segmentFraction * (aStrokePoints[actPoint].x - lastPositionOfSegment.x);
                    fix.y = lastPositionOfSegment.y + segmentFraction * (aStrokePoints[actPoint].y - lastPositionOfSegment.y);

                    actBlockPoints.Add(new Vector3(fix.x, fix.y));

                    lastPositionOfSegment = fix;

                    // Amplitude scales with total stroke length relative to 0.2 and is then
                    // clamped to [fixedMinSineSize, fixedSineSize]. Example with scale 1: length 0.1
                    // gives 0.015*0.1/0.2 = 0.0075, which lies inside [0.005, 0.015].
                    double newSineValue = ((fixedSineSize * referenceSize) / 0.2);

                    if (newSineValue > fixedSineSize)
                    {
                        newSineValue = fixedSineSize;
                    } else if (newSineValue < fixedMinSineSize)
                    {
                        newSineValue = fixedMinSineSize; //MIN SIZE OF SINE
                    }
                    
                    // A copy is passed because actBlockPoints is cleared right after.
                    sw.AddBlock(new List<Vector3>(actBlockPoints), (float)size, 20, (float)newSineValue, collector);

                    totalRatio++;

                    actBlockPoints.Clear();

                    actBlockSize = 0; //STARTING A NEW BLOCK
                }
            }
            else {
                //THIS POINT IS PART OF THE SAME BLOCK
                lastPositionOfSegment = aStrokePoints[actPoint];

                actPoint++;
            }
        }

        // Fewer than two generated points cannot form a stroke, so null is returned.
        if (sw == null || sw.m_InternalPoints.Count < 2)
        {
            newStroke = null;
        }
        else
        {
            newStroke = aSourceInk.CreateStroke(collector.GetPointsInStrokeSpace(sw.m_InternalPoints.ToArray()));

            newStroke.DrawingAttributes = (DrawingAttributes)a_Attr.Clone();
        }

        return newStroke;
    }

    #region Private Methods
    /// <summary>
    /// Sums the xy lengths of consecutive segments, ignoring z; 0 for fewer than two points.
    /// </summary>
    public static float CalculateStrokeLenghtInWorldSpace(Vector3[] a_Points)
    {
        float ret = 0;

        if (a_Points.Length < 2)
        {
            return 0;
        }

        for (int i = 1; i < a_Points.Length; i++)
        {
            ret += (float)Math.Sqrt(Math.Pow(a_Points[i].x - a_Points[i - 1].x, 2) + Math.Pow(a_Points[i].y - a_Points[i - 1].y, 2));
        }
        return ret;
    }

    /// <summary>
    /// Same path-length sum for stroke-space points.
    /// </summary>
    public static float CalculateStrokeLenght(Point[] a_Points)
    {
        float ret=0;

        if(a_Points.Length<2)
        {
            return 0;
        }

        for(int i=1;i<a_Points.Length;i++)
        {
            ret += (float)Math.Sqrt(Math.Pow(a_Points[i].X - a_Points[i - 1].X, 2) + Math.Pow(a_Points[i].Y - a_Points[i - 1].Y, 2));
        }
        return ret;
    }

    public static float Dist(Point p1, Point p2)
    {
        return (float) Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y));
    }

    /// <summary>
    /// Distance in the xy plane only; z is ignored.
    /// </summary>
    public static float Dist(Vector3 p1, Vector3 p2)
    {
        return (float) Math.Sqrt((p2.x - p1.x) * (p2.x - p1.x) + (p2.y - p1.y) * (p2.y - p1.y));
    }

    /// <summary>
    /// Unit direction from p1 toward p2.
    /// </summary>
    public static Point Grad(Point p1, Point p2)
    {
        Point p = new Point();
        float d = Dist(p1, p2);
        p.X = (p2.X - p1.X) / d;
        p.Y = (p2.Y - p1.Y) / d;
        return p;
    }

    /// <summary>
    /// Smooths the points in chunks of segmentsDivider, each chunk after the first starting at the
    /// previous chunk's last point so the curves join. Each chunk's control count is its path
    /// length times StrokesParent.instance.bezierControlPointsPerLength, at least 1, and the chunk
    /// results are concatenated. Example: 70 points, divider 32: chunks cover indices 0-31, 31-63
    /// and 63-69.
    /// </summary>
    public static List<Vector3> GetBezierPoints(Vector3[] points, int segmentsDivider = 32)
    {
        // Ceiling of Length / segmentsDivider: 70/32 = 2, remainder 6, so 3 chunks.
        int additionalSegment = points.Length / segmentsDivider;

        if (points.Length % segmentsDivider != 0)
        {
            additionalSegment++;
        }

        List<Vector3> bezierSegment = new List<Vector3>();
        List<Vector3> segmentBezier = new List<Vector3>();
        List<Vector3> finalBezier = new List<Vector3>();

        for (int i = 0; i < additionalSegment; i++)
        {
            float distanceSegment = 0;
            segmentBezier.Clear();
            bezierSegment.Clear();

            for (int points_index = Mathf.Max(0, i * segmentsDivider - 1); points_index < segmentsDivider * (i + 1) && points_index < points.Length; points_index++)
            {
                if (bezierSegment.Count > 0)
                {
                    distanceSegment += (points[points_index] - (bezierSegment[bezierSegment.Count - 1])).magnitude;
                }

                bezierSegment.Add(points[points_index]);
            }

            int actQuant = (int)(distanceSegment * StrokesParent.instance.bezierControlPointsPerLength);

            if (actQuant == 0)
            {
                actQuant = 1;
            }

            segmentBezier = BezierCurve.Bezier2D(bezierSegment, actQuant);

            finalBezier.AddRange(segmentBezier);
        }

        return finalBezier;
    }
    #endregion

    /// <summary>
    /// Intersection of line A1-A2 with line B1-B2. Parallel lines give false and Vector2.zero.
    /// Otherwise the point is accepted only if its distance from A1 is at most the length of A and
    /// its distance from B1 at most the length of B; a rejected point is returned as Vector2.zero.
    /// </summary>
    public static Vector2 GetIntersection(Vector2 A1, Vector2 A2, Vector2 B1, Vector2 B2, out bool intersected)
    {
        intersected = true;

        float den = (B2.x - B1.x) * (A2.y - A1.y) - (B2.y - B1.y) * (A2.x - A1.x);

        if(den==0)
        {
            intersected = false;
            return Vector2.zero;
        }

        // u places the point along B, 0 at B1 and 1 at B2. Example: A (0,0)-(2,0), B (1,-1)-(1,1):
        // den = -4, numerator -2, u = 0.5, intersection (1,0).
        float u = ((A1.x - B1.x) * (A2.y - A1.y) - (A1.y - B1.y) * (A2.x - A1.x)) / den;
        Vector2 intersection = new Vector2((B1.x + (B2.x - B1.x) * u), (B1.y + (B2.y - B1.y) * u));

        float size = (float)Math.Sqrt((A2.x - A1.x) * (A2.x - A1.x) + (A2.y - A1.y) * (A2.y - A1.y));
        float lenght = (float)Math.Sqrt((intersection.x - A1.x) * (intersection.x - A1.x) + (intersection.y - A1.y) * (intersection.y - A1.y));

        if (lenght> size)
        {
            intersection = Vector2.zero;
            intersected = false;
        }

        if (intersected)
        {
            size = (float)Math.Sqrt((B2.x - B1.x) * (B2.x - B1.x) + (B2.y - B1.y) * (B2.y - B1.y));
            lenght = (float)Math.Sqrt((intersection.x - B1.x) * (intersection.x - B1.x) + (intersection.y - B1.y) * (intersection.y - B1.y));

            if (lenght > size)
            {
                intersection = Vector2.zero;
                intersected = false;
            }
        }

        return intersection;
    }
    #endregion
}
