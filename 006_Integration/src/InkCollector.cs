/*
 * Gathers pointer positions into a stroke in world space, draws a live preview line while they
 * arrive, and on finish turns them into ink strokes wrapped in StrokeGameObject instances. A
 * stroke runs StartStroke, then AddPointToStroke once per sample, then FinishStroke or
 * DiscardStroke. In curve mode FinishStroke is called twice: the first call places a control
 * marker and returns null, the following AddPointToStroke calls bend the curve, and the second
 * call creates the stroke. Mode, decoration flags, colour, width and the collected point list are
 * static, so every instance shares them. Stroke space maps the parent collider's bounds to 0..1,
 * with X growing rightward from the left edge and Y growing downward from the top edge.
 */
using System;
using TaldeLin.Prancheta.TPInk;
using System.Collections.Generic;
using UnityEngine;
using TPInk = TaldeLin.Prancheta.TPInk;
using Color = UnityEngine.Color;

/// <summary>
/// Static fields hold the drawing settings and the points being collected; the preview line, its
/// game object and the two flags below belong to each instance.
/// </summary>
public class InkCollector
{
    /// <summary>
    /// Free keeps every sample that is far enough from the previous one. Line, Circle and Rectangle
    /// keep just a start point and a moving end point. CurveWithControlPoint keeps two endpoints
    /// until the control phase replaces them with a sampled curve.
    /// </summary>
    public enum CollectorModeEnum
    {
        Free,
        Line,
        Circle,
        Rectangle,
        CurveWithControlPoint
    }
    /// <summary>
    /// The values are used as indexes into m_WidthValue, so the enum order must match that array.
    /// </summary>
    public enum StrokeWidth
    {
        Small,
        Medium,
        Big
    }

    // generic event handler for notifications, to be extended with other event data in the args
    public delegate void InkCollectorModeChangedHandler(InkCollectorModeChangedArgs args);

    /// <summary>
    /// ChangeMode invokes this after it has stored all the new flags.
    /// </summary>
    public static InkCollectorModeChangedHandler OnInkCollectorModeChanged;
    
    private InkOverlay m_InkOverlay = null;
    /// <summary>
    /// Base widths in StrokeWidth order; ChangeWidth multiplies them by Main.scaleRatio. For
    /// example, Big with a scale ratio of 2 gives 6.6 × 2 = 13.2.
    /// </summary>
    private static float[] m_WidthValue = { 2.2f, 4f, 6.6f };
    private static StrokeWidth m_CurrentWidth = StrokeWidth.Medium;
    public static int defaultInflateWidth = 24;
    /// <summary>
    /// Scaled width that ChangeWidth overwrites. The constructor calls ChangeWidth, so the initial
    /// 4f only lasts until the first instance is built.
    /// </summary>
    public static float m_Width = 4f;
    /// <summary>
    /// Shared by all instances and created lazily in StartStroke or AddPointToStroke. The curve
    /// phase and the dashed finish replace it with a new list rather than editing it in place.
    /// </summary>
    private static List<Vector3> m_CollectedPoints = null;
    /// <summary>
    /// Created on the first add that leaves two or more points, resized on later adds, and set to
    /// null by DiscardStroke so the next stroke builds a new one.
    /// </summary>
    private VectorLine m_VectorLine = null;
    private static bool m_ArrowEnabled = false;
    private static bool m_ScreenEnabled = false;
    private static bool m_SineEnabled = false;
    private static bool m_DoubleLineEnabled = false;
    private static bool m_DashEnabled = false;
    private static bool m_ShadedEnable = false;
    public GameObject m_InkGameObject;
    /// <summary>
    /// The constructor resets this, so a colour chosen through ChangeColor before an instance is
    /// created is overwritten.
    /// </summary>
    public static Color m_Color = new Color(.011f,.102f,.294f);
    /// <summary>
    /// Being the first enum value, Free is the mode until ChangeMode is called.
    /// </summary>
    public static CollectorModeEnum CollectorMode;
    /// <summary>
    /// True from StartStroke until the stroke is finished or discarded. AddPointToStroke ignores
    /// points while it is false.
    /// </summary>
    public bool Collecting = false;
    /// <summary>
    /// Set by the first FinishStroke in curve mode so that later points move the control point
    /// instead of the end point. StartStroke clears it.
    /// </summary>
    public bool m_AddingControlPoint = false;

    /// <summary>
    /// Resets the colour and recomputes m_Width from the current static width choice, which picks
    /// up the Main.scaleRatio in force at that moment.
    /// </summary>
    public InkCollector(InkOverlay a_InkOverlay)
    {
        m_InkOverlay = a_InkOverlay;
        m_Color = new Color(.011f, .102f, .294f);
        ChangeWidth(m_CurrentWidth);
    }

    /// <summary>
    /// Leaving curve mode clears the collected points so that curve samples are not carried into
    /// another mode. The flags are stored before the event fires, so subscribers can also read them
    /// through GetInkMode or the properties.
    /// </summary>
    public static void ChangeMode(CollectorModeEnum a_Style, bool a_Arrow, bool a_Dashed, bool a_ScreenEnabled, bool a_SineEnabled,bool a_ShadedEnabled, bool a_DoubleLine)
    {
        if (CollectorMode == CollectorModeEnum.CurveWithControlPoint)
        {
            if (CollectorMode != a_Style)
            {
                if(m_CollectedPoints != null)
                {
                    m_CollectedPoints.Clear();
                }
            }
        }

        m_ArrowEnabled = a_Arrow;
        m_DashEnabled = a_Dashed;
        CollectorMode = a_Style;
        m_ScreenEnabled = a_ScreenEnabled;
        m_SineEnabled = a_SineEnabled;
        m_ShadedEnable = a_ShadedEnabled;
        m_DoubleLineEnabled = a_DoubleLine;

        // signal changes
        if (OnInkCollectorModeChanged != null)
        {
            // The args are built from the fields just assigned, so they carry the same values the
            // caller passed.
            OnInkCollectorModeChanged(new InkCollectorModeChangedArgs(CollectorMode, m_ArrowEnabled, m_DashEnabled, m_ScreenEnabled, m_SineEnabled, m_ShadedEnable, m_DoubleLineEnabled));
        }
    }

    public static void ChangeColor(Color a_Color)
    {
        m_Color = a_Color;
    }

    /// <summary>
    /// Returns the seven values in the same order ChangeMode takes them, so a caller can save the
    /// mode and restore it later.
    /// </summary>
    public static void GetInkMode(out CollectorModeEnum a_Style, out bool a_Arrow, out bool a_Dashed, out bool a_screen, out bool a_sine, out bool a_shaded, out bool a_DoubleLine)
    {
        a_Style = CollectorMode;
        a_Arrow = m_ArrowEnabled;
        a_Dashed = m_DashEnabled;
        a_screen = m_ScreenEnabled;
        a_sine = m_SineEnabled;
        a_shaded = m_ShadedEnable;
        a_DoubleLine = m_DoubleLineEnabled;
    }

    /// <summary>
    /// Re-evaluated on every read. It is true only when the quality setting asks for increased ink
    /// touch and the remote flag is also on; the remote flag counts as on when it is absent. The
    /// value is copied onto each new preview line.
    /// </summary>
    public static bool inflateInkCollider
    {
        get
        {
            return QualityDefines.GetIncreasedInkTouch() && RemoteSettings.GetBool("INFLATE_INK_TOUCH", true);
        }
    }

    /// <summary>
    /// Casts the enum to an array index. For example, Small gives m_WidthValue[0] × scaleRatio =
    /// 2.2 × scaleRatio.
    /// </summary>
    public static void ChangeWidth(StrokeWidth a_Width)
    {
        m_CurrentWidth = a_Width;
        m_Width = (m_WidthValue[((int)m_CurrentWidth)])* Main.scaleRatio;
    }

    public static StrokeWidth GetWidth()
    {
        return m_CurrentWidth;
    }

    public static bool ArrowEnabled
    {
        get
        {
            return m_ArrowEnabled;
        }
    }

    public static bool ScreenEnabled
    {
        get
        {
            return m_ScreenEnabled;
        }
    }

    public static bool SineEnabled
    {
        get
        {
            return m_SineEnabled;
        }
    }

    public static bool DoubleLineEnable
    {
        get
        {
            return m_DoubleLineEnabled;
        }
    }

    public static bool DashEnabled
    {
        get
        {
            return m_DashEnabled;
        }
    }

    public static bool ShadedEnabled
    {
        get
        {
            return m_ShadedEnable;
        }
    }

    /// <summary>
    /// Reuses the shared list instead of allocating a new one, and ends any pending control-point
    /// phase.
    /// </summary>
    public void StartStroke()
    {

        Collecting = true;
        m_AddingControlPoint = false;
        if (m_CollectedPoints == null)
        {
            m_CollectedPoints = new List<Vector3>();
        }
        else
        {
            m_CollectedPoints.Clear();
        }
    }

    /// <summary>
    /// Returns 0 when no stroke has created the list yet.
    /// </summary>
    public int GetNumberOfPointsInCurrentStroke()
    {
        if (m_CollectedPoints == null)
            return 0;

        return m_CollectedPoints.Count;
    }

    /// <summary>
    /// Ignores the point unless Collecting is true. It then updates the shared list according to
    /// CollectorMode and redraws the preview once at least two points exist. a_CircleOrRect chooses
    /// whether Circle and Rectangle modes preview the shape or only the two raw points.
    /// ignoreControlPoint makes a curve-mode call move the end point even during the control phase.
    /// </summary>
    public void AddPointToStroke(Vector3 a_Point, bool a_CircleOrRect, bool ignoreControlPoint = false)
    {
        if (!Collecting)
        {
            return;
        }
        if (m_CollectedPoints == null)
        {
            m_CollectedPoints = new List<Vector3>();
        }

        // Drops a point equal to the last one or closer to it than
        // StrokesParent.instance.minDistancePointsCollecting. For example, with a minimum of 0.05,
        // a last point at (0,0,0) and a new point at (0.03,0,0) has magnitude 0.03, so the new
        // point is dropped.
        if(CollectorMode == CollectorModeEnum.Free)
        {
            bool skip = false;
            if (m_CollectedPoints.Count > 0)
            {
                if (m_CollectedPoints[m_CollectedPoints.Count - 1] == a_Point)
                {
                    skip = true;
                    return;
                }
                if ((a_Point - m_CollectedPoints[m_CollectedPoints.Count - 1]).magnitude < StrokesParent.instance.minDistancePointsCollecting)
                {
                    return;
                }
            }

            if (!skip)
                m_CollectedPoints.Add(a_Point);
        } else if(CollectorMode == CollectorModeEnum.CurveWithControlPoint)
        {
            // In the control phase each point is treated as the control point and the whole curve
            // is recomputed from the endpoints.
            if (m_AddingControlPoint && !ignoreControlPoint)
            {
                CurveWithCOntrolPointCalculatePoints(a_Point);
            } else
            {
                // The first two points are kept as start and end, and later points overwrite index
                // 1. After A and B, a point C gives the list [A, C].
                if(m_CollectedPoints.Count < 2)
                    m_CollectedPoints.Add(a_Point);
                else
                    ReplacePointInStroke(a_Point, 1);
            }
        } else
        {
            // Line, Circle and Rectangle follow the same two-point rule, so only the start corner
            // and the current corner are stored.
            if (m_CollectedPoints.Count < 2)
            {
                m_CollectedPoints.Add(a_Point);
            }
            else
            {
                ReplacePointInStroke(a_Point, 1);
            }
        }

        // A single point cannot be drawn, so nothing is previewed until two points exist.
        if (m_CollectedPoints.Count > 1)
        {
            Vector3[] points;
            if ((CollectorMode == CollectorModeEnum.Circle) & a_CircleOrRect)
            {
                points = GetCirclePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
            }
            else
            {
                if ((CollectorMode == CollectorModeEnum.Rectangle) & a_CircleOrRect)
                {
                    points = GetRectanglePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
                } else
                {
                    points = m_CollectedPoints.ToArray();
                }
            }

            if (m_VectorLine == null)
            {
                // The width is divided by the object scale of the last active camera, so the
                // preview's thickness follows that camera's scale.
                float newWidth = m_Width / SportsPositions.CameraObjectScales[BoardManager.lastGlobalCamera.cameraIndex];
                m_VectorLine = new VectorLine("", points, StrokeGameObject.InkMaterial, newWidth, LineType.Continuous, Joins.Fill);
                m_VectorLine.applyInflateOnCollider = inflateInkCollider;
                // Half the remote or default pixel width, times the scale ratio, is applied as
                // collider inflation on the preview line.
                m_VectorLine.applyInflateWidth = RemoteSettings.GetInt("INFLATE_INK_TOUCH_WIDTH_PX", defaultInflateWidth) * Main.scaleRatio / 2;
                m_InkGameObject = m_VectorLine.vectorObject;
                // Only the RGB channels are copied; Unity's three-argument Color sets alpha to 1,
                // so the preview is opaque whatever alpha m_Color holds.
                Color newcolor = new Color(m_Color.r, m_Color.g, m_Color.b);

                var renderer = m_InkGameObject.GetComponent<Renderer>();
                renderer.materials[0].color = newcolor;
                renderer.materials[0].SetColor("_Color", newcolor);
                renderer.materials[0].renderQueue = 2995;
                renderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                renderer.receiveShadows = false;

                m_VectorLine.ReleaseResourcesAfterDrawIfLineIsStatic(false);
            }
            else
            {
                // Later adds reuse the existing line. The new point array replaces the old one,
                // and the line is drawn again.
                m_VectorLine.Resize(points);
                Vector.DrawLine3D(m_VectorLine);
                m_VectorLine.ReleaseResourcesAfterDrawIfLineIsStatic(false);

            }
        }
    }

    /// <summary>
    /// Does nothing unless two or more points exist. It samples a quadratic Bezier from the first
    /// point to the last point through controlPoint: the start plus 31 samples at t = 1/31 … 1, so
    /// 32 points in all. Because t = 1 lands on the end point, the endpoints stay the same across
    /// repeated calls. The on-screen marker is then moved to the control point, keeping its own z,
    /// and shown in the current colour.
    /// </summary>
    private void CurveWithCOntrolPointCalculatePoints(Vector3 controlPoint)
    {
      
        if (m_CollectedPoints.Count >= 2)
        {
            Vector3 start = m_CollectedPoints[0]; 

            Vector3 end = m_CollectedPoints[m_CollectedPoints.Count - 1];
            int numberOfPoints = 31; 

            List<Vector3> points = new List<Vector3>();
            points.Add(start);

            for (int i = 1; i <= numberOfPoints; i++)
            {
                float t = i / (float)numberOfPoints;
                Vector3 newPoint = CalculateQuadraticBezierPoint(t, start, controlPoint, end);
                points.Add(newPoint);
            }

            // Swaps in a new list, so the next control point is measured against these samples,
            // whose first and last entries are still the original endpoints.
            m_CollectedPoints = points;

            FieldController.GetCurveControlPoint().transform.position =
                new Vector3(controlPoint.x, controlPoint.y, FieldController.GetCurveControlPoint().transform.position.z);
            FieldController.GetCurveControlPoint().GetComponent<Renderer>().enabled = true;
            FieldController.GetCurveControlPoint().GetComponent<Renderer>().material.color = m_Color;
        }
    }

    /// <summary>
    /// Computes (1−t)²·p0 + 2(1−t)t·control + t²·p2. For example, with t = 0.5, p0 = (0,0), control
    /// = (1,2) and p2 = (2,0): 0.25·(0,0) + 0.5·(1,2) + 0.25·(2,0) = (1,1).
    /// </summary>
    private Vector3 CalculateQuadraticBezierPoint(float t, Vector3 p0, Vector3 control, Vector3 p2)
    {
        float u = 1f - t;
        float tt = t * t;

        Vector3 p = (u * u) * p0;
        p += 2f * u * t * control;
        p += tt * p2;

        return p;
    }

    /// <summary>
    /// Index 0 is never replaced, which keeps the start point fixed. An index outside the list is
    /// ignored without an error.
    /// </summary>
    public void ReplacePointInStroke(Vector3 a_Point, int a_Index)
    {
        if (a_Index > 0 && a_Index < m_CollectedPoints.Count)
        {
            m_CollectedPoints[a_Index] = a_Point;
        }
    }

    /// <summary>
    /// Builds an ellipse inscribed in the box whose opposite corners are start and finish. The
    /// semi-axes are half the signed differences and the centre is the midpoint, z included. It
    /// takes 100 samples at angles 2π·i/100 and then overwrites the last sample with the first to
    /// close the loop. For example, start (0,0) and finish (4,2) give centre (2,1) and semi-axes −2
    /// and −1, so the first point is (0,1).
    /// </summary>
    public Vector3[] GetCirclePoints(Vector3 start, Vector3 finish)
    {
        Vector3[] circlePoints = new Vector3[100];
        float x = (start.x - finish.x) / 2f;
        float y = (start.y - finish.y) / 2f;
        float theta = Mathf.PI * 2;
        Vector3 center = (start + finish) / 2f;
        Vector3 newPoint = center;
        for (int i = 0; i < 100; i++)
        {
            newPoint.x = center.x + x * Mathf.Cos(theta * i / 100f);
            newPoint.y = center.y + y * Mathf.Sin(theta * i / 100f);
            circlePoints[i] = newPoint;
        }
        circlePoints[99] = circlePoints[0];
        return circlePoints;
    }

    /// <summary>
    /// Walks the box corners and back to start, giving five points. For start (0,0) and finish
    /// (3,2): (0,0), (0,2), (3,2), (3,0), (0,0). The two built corners take start.z, while finish
    /// keeps its own z.
    /// </summary>
    public Vector3[] GetRectanglePoints(Vector3 start, Vector3 finish)
    {
        return new Vector3[] { start, new Vector3(start.x, finish.y, start.z), finish, new Vector3(finish.x, start.y, start.z), start };
    }

    /// <summary>
    /// Hides the renderer before calling Destroy, because Unity destroys objects at the end of the
    /// frame. It also hides the curve marker, empties the shared points, stops collecting and drops
    /// the preview line.
    /// </summary>
    public void DiscardStroke()
    {
        if (m_InkGameObject != null)
        {
            m_InkGameObject.GetComponent<Renderer>().enabled = false;
            GameObject.Destroy(m_InkGameObject);
        }
        if (m_CollectedPoints != null)
        {
            m_CollectedPoints.Clear();
        }
        FieldController.GetCurveControlPoint().GetComponent<Renderer>().enabled = false;
        Collecting = false;
        m_VectorLine = null;
    }

    /// <summary>
    /// Converts the collected points into ink strokes and returns their game objects. It returns
    /// null while the curve control phase is being opened and when too few points exist. Otherwise
    /// it picks the shape or smoothed points, maps them to stroke space, and builds either a sine
    /// stroke with an arrow, linked double lines, or a plain stroke. It then adds an arrow or a
    /// screen marker, and finally clears the collection state.
    /// </summary>
    public List<StrokeGameObject> FinishStroke(bool a_Arrow, bool a_DashEnabled, bool a_ScreenEnabled, bool a_SineEnabled, bool a_CircleOrRectEnabled, bool a_ShadedEnabled,bool ignoreControlPoint, bool a_DoubleLineEnable)
    {

        bool rect = false;
        bool circle = false;

        if (CollectorMode == CollectorModeEnum.CurveWithControlPoint)
        {
            if (m_CollectedPoints.Count >= 2)
            {
                if(BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.INK)
                {
                    if (!ignoreControlPoint)
                    {
                        if (!m_AddingControlPoint)
                        {
                            // The first finish in curve mode, with two or more points while the
                            // board is in INK state, places the marker at the midpoint of the
                            // endpoints and returns null. For example, endpoints (0,0) and (4,2)
                            // put it at (2,1). Collecting stays true, so the following
                            // AddPointToStroke calls bend the curve, and the next FinishStroke
                            // call goes past this block.
                            m_AddingControlPoint = true;

                            FieldController.GetCurveControlPoint().transform.position =
                            new Vector3((m_CollectedPoints[0].x + m_CollectedPoints[m_CollectedPoints.Count - 1].x) / 2,
                            (m_CollectedPoints[0].y + m_CollectedPoints[m_CollectedPoints.Count - 1].y) / 2, FieldController.GetCurveControlPoint().transform.position.z);
                            
                            FieldController.GetCurveControlPoint().GetComponent<Renderer>().enabled = true;
                            FieldController.GetCurveControlPoint().GetComponent<Renderer>().material.color = m_Color;

                            return null;
                        }
                    }
                }
            } 
        }

        // The marker is hidden here unless the caller asks to ignore the control point.
        if (!ignoreControlPoint)
        {
            FieldController.GetCurveControlPoint().GetComponent<Renderer>().enabled = false;
        }
        // A closed circle or rectangle takes no arrow, screen, sine or double line decoration; the
        // dashed and shaded options are still honoured.
        if (a_CircleOrRectEnabled)
        {
            if((CollectorMode == CollectorModeEnum.Circle) || (CollectorMode == CollectorModeEnum.Rectangle))
            {
                a_Arrow = false;
                a_ScreenEnabled = false;
                a_SineEnabled = false;
                a_DoubleLineEnable = false;
            }
        }

        // Se for traco do tipo tracejado
        if (a_DashEnabled)
        {
            // The dashed path receives the flags as adjusted above. It handles its own point check
            // and its own cleanup, and returns directly.
            return FinishStrokeAndConvertToDashed(a_Arrow, a_ScreenEnabled, a_SineEnabled, a_CircleOrRectEnabled, a_DoubleLineEnable);
        }

        List<StrokeGameObject> listStrokeGameObject = new List<StrokeGameObject>();
        
        // Fewer than two points cannot form a stroke, so the preview is removed and null is
        // returned.
        if (m_CollectedPoints.Count < 2)
        {
            DiscardStroke();
            return null;
        }

        Vector3[] points;
        if ((CollectorMode == CollectorModeEnum.Circle) & a_CircleOrRectEnabled)
        {
            circle = true;
            points = GetCirclePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
        }
        else
        {
            if ((CollectorMode == CollectorModeEnum.Rectangle) & a_CircleOrRectEnabled)
            {
                rect = true;
                points = GetRectanglePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
            } else
            {
                if(CollectorMode == CollectorModeEnum.Free)
                {
                    // Free strokes with more than two points are smoothed. Two passes of midpoint
                    // insertion turn n points into 4n−3 points, for example 5 into 17, and the
                    // result is passed to InkUtils.GetBezierPoints with 32.
                    if(m_CollectedPoints.Count > 2)
                    {
                        points = InkUtils.GetBezierPoints(DoublePoints(m_CollectedPoints.ToArray(), 2), 32).ToArray();
                    } else
                    {
                        points = m_CollectedPoints.ToArray();
                    }
                } else
                {
                    points = m_CollectedPoints.ToArray();
                }
            }
        }

        TaldeLin.Prancheta.TPInk.Point[] pointsinStrokeSpace = new TaldeLin.Prancheta.TPInk.Point[points.Length];

        Stroke arrow = null;

        //pontos de referência na animação do trace;
        Vector3 inkGameObjectTopLeftCorner; // Coordenada do X, Y MAIOR e do Z menor (Z->Fundo da tela) da imagem do campo levando em consideração o collider do objeto da imagem
        Vector2 inkGameObjectSize; // Tamanho da imagem do campo levando em consideração o collider do objeto da imagem

        // The stroke-space origin is the top-left of the parent collider's bounds: X = (x − left)
        // / width and Y = (top − y) / height. For example, with min.x = −5, max.y = 3 and a size
        // of 10 × 6, the world point (0,0) maps to (0.5, 0.5).
        inkGameObjectTopLeftCorner = new Vector3(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.x, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.max.y, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.z);
        inkGameObjectSize = new UnityEngine.Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));

        for (int i = 0; i < points.Length; i++)
        {
            pointsinStrokeSpace[i].X = (points[i].x - inkGameObjectTopLeftCorner.x) / inkGameObjectSize.x;
            pointsinStrokeSpace[i].Y = (inkGameObjectTopLeftCorner.y - points[i].y) / inkGameObjectSize.y;
        }

        Stroke s = null;
        StrokeGameObject sgo = null;

        // Only RGB is copied into the ink colour. The width divides out both InkWidthScale and the
        // scale ratio, so Medium (4 × scaleRatio) is stored as 4 / InkWidthScale.
        DrawingAttributes da = new DrawingAttributes();
        da.m_Color = new TPInk.Color(m_Color.r, m_Color.g, m_Color.b);
        da.Width = m_Width / (TPInk.Stroke.InkWidthScale * Main.scaleRatio);

        // The sine stroke is built from the world-space points. When it is created, an arrow is
        // always added, taken from the stroke-space points.
        if (a_SineEnabled)
        {
            Stroke sIn3DSpace = InkUtils.CreateSineWaveStroke(points,m_InkOverlay.Ink, da, this);
            s = sIn3DSpace;

            if (sIn3DSpace != null)
            {
                sgo = new StrokeGameObject(s, m_InkOverlay);
                sgo.Show();
                listStrokeGameObject.Add(sgo);

                arrow = InkUtils.CreateArrowInStroke(pointsinStrokeSpace,m_InkOverlay.Ink,da,this);
                // The arrow stores the line's id and the line stores the arrow's id, so either
                // stroke can find the other.
                arrow.ExtendedProperties.Add(TPInk.InkDefines.ARROW_POINT_GUID, s.Id);
                s.ExtendedProperties.Add(TPInk.InkDefines.ARROW_LINE_GUID, arrow.Id);
                
                StrokeGameObject sgo2 = new StrokeGameObject(arrow, m_InkOverlay);
                sgo2.Show();
                listStrokeGameObject.Add(sgo2);
            }
        }
        else if (a_DoubleLineEnable)
        {
            // The arrow is made first because its world-space points are passed on to the
            // double-line builder.
            if(points.Length >= 2)
            {
                Vector3[] arrowWorldSpacePoints;
                arrow = InkUtils.CreateArrowInStroke(points, m_InkOverlay.Ink, da, this, InkUtils.SCREEN_DOUBLELINE_DISPLACEMENT * m_Width / Main.scaleRatio, out arrowWorldSpacePoints);

                List<Stroke> doubleLineStrokes = InkUtils.CreateDoubleLineStroke(points, m_InkOverlay.Ink, da, this, m_Width / Main.scaleRatio, arrowWorldSpacePoints);
                if (doubleLineStrokes != null && doubleLineStrokes.Count > 0)
                {
                    List<Stroke> linkedStrokes = new List<Stroke>();
                    linkedStrokes.Add(arrow);
                    linkedStrokes.AddRange(doubleLineStrokes);

                    Stroke lastStroke = null;
                    // Builds a ring: each stroke's LINKEDLIST property names the next stroke, with
                    // the last wrapping to the first, and every stroke's LINKTOREFERENCE names the
                    // last stroke. For example, [A, B, C] gives A→B, B→C, C→A, all referring to C.
                    for (int i = 0; i < linkedStrokes.Count; i++)
                    {
                        lastStroke = linkedStrokes[i];
                        lastStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_LINKEDLIST, linkedStrokes[(i + 1) % linkedStrokes.Count].Id);
                        lastStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE, linkedStrokes[linkedStrokes.Count - 1].Id);
                        StrokeGameObject lineSGO = new StrokeGameObject(lastStroke, m_InkOverlay);
                        listStrokeGameObject.Add(lineSGO);
                        lineSGO.Show();
                    }

                    // The last stroke is marked as the reference, and the whole list is registered
                    // with the current board view under its id.
                    if (lastStroke != null)
                    {
                        lastStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_REFERENCE, 1);
                        BoardManager.m_CurrentBoardView.m_DashStrokesHastable.Add(lastStroke.Id, linkedStrokes);
                    }
                }
            }
        }
        else
        {
            // Plain path: a single stroke built from the stroke-space points. The shaded tag is
            // added only when a closed rectangle or circle was produced.
            s = m_InkOverlay.Ink.CreateStroke(pointsinStrokeSpace);
            s.DrawingAttributes = da;

            if (a_ShadedEnabled)
            {
                if (rect)
                {
                    s.ExtendedProperties.Add(TPInk.InkDefines.STROKE_SHADED_RECT, 1);
                }
                else if (circle)
                {
                    s.ExtendedProperties.Add(TPInk.InkDefines.STROKE_SHADED_CIRCLE, 1);
                }
            }

            sgo = new StrokeGameObject(s, m_InkOverlay);
            sgo.Show();
            listStrokeGameObject.Add(sgo);


        }

        // Arrow and screen are mutually exclusive, and the arrow wins. Both read
        // s.DrawingAttributes, so they are skipped when s was not set by the branches above, as in
        // the double-line branch, which already adds its own arrow.
        if (a_Arrow && s != null)
        {
            arrow = InkUtils.CreateArrowInStroke(pointsinStrokeSpace, m_InkOverlay.Ink, s.DrawingAttributes, this);
            arrow.ExtendedProperties.Add(TPInk.InkDefines.ARROW_POINT_GUID, s.Id);
            s.ExtendedProperties.Add(TPInk.InkDefines.ARROW_LINE_GUID, arrow.Id);
            
            StrokeGameObject sgo2 = new StrokeGameObject(arrow, m_InkOverlay);
            sgo2.Show();
            listStrokeGameObject.Add(sgo2);
        }
        else if (a_ScreenEnabled && s != null)
        {
            arrow = InkUtils.CreateScreenInStroke(pointsinStrokeSpace, m_InkOverlay.Ink, s.DrawingAttributes, this);
            arrow.ExtendedProperties.Add(TPInk.InkDefines.ARROW_POINT_GUID, s.Id);
            s.ExtendedProperties.Add(TPInk.InkDefines.ARROW_LINE_GUID, arrow.Id);
            StrokeGameObject sgo2 = new StrokeGameObject(arrow, m_InkOverlay);
            sgo2.Show();
            listStrokeGameObject.Add(sgo2);
        }

        // DiscardStroke removes the preview and resets collection. The following lines also clear
        // m_InkGameObject, which DiscardStroke leaves set, and the board is then marked as edited.
        DiscardStroke();
        m_CollectedPoints.Clear();
        m_VectorLine = null;
        m_InkGameObject = null;
        Collecting = false;
        BoardManager.SetEdited(true);

        return listStrokeGameObject;
    }

    /// <summary>
    /// Each pass inserts the midpoint between every pair of neighbours, giving 2n−1 points, and
    /// recurses until iterations reaches 1. [A, B, C] becomes [A, (A+B)/2, B, (B+C)/2, C]. The
    /// array must be non-empty and iterations must be at least 1.
    /// </summary>
    private Vector3[] DoublePoints(Vector3[] points, int iterations)
    {
        Vector3[] newpoints = new Vector3[2 * points.Length - 1];
        newpoints[0] = points[0];
        for (int i = 1; i < points.Length; i++)
        {
            Vector3 point = (points[i - 1] + points[i]) / 2;
            newpoints[(2 * i)] = points[i];
            newpoints[(2 * i) - 1] = point;
        }
        if (iterations == 1)
        {
            return newpoints;
        }
        else
        {
            return DoublePoints(newpoints, iterations - 1);
        }
    }

    /// <summary>
    /// List form of the same midpoint doubling, with the same preconditions.
    /// </summary>
    private List<Vector3> DoublePoints(List<Vector3> points, int iterations)
    {
        List<Vector3> newpoints = new List<Vector3>();
        newpoints.Add(points[0]);

        for (int i = 1; i < points.Count; i++)
        {
            Vector3 point = (points[i - 1] + points[i]) / 2;
            newpoints.Add(point);
            newpoints.Add(points[i]);
        }
        if (iterations == 1)
        {
            return newpoints;
        }
        else
        {
            return DoublePoints(newpoints, iterations - 1);
        }
    }

    /// <summary>
    /// Height over width of the parent collider bounds; a 10 × 6 field gives 0.6.
    /// </summary>
    public float GetInkCollectorYDivX()
    {
        Vector2 field = new Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));
        return field.y / field.x;
    }

    /// <summary>
    /// The bounds diagonal divided by √2. A square of side a gives a, and a 10 × 6 field gives √136
    /// / √2 ≈ 8.25.
    /// </summary>
    public float GetInkCollectorScaleToInkSpace()
    {
        Vector2 field = new Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));
        return (float)Math.Sqrt(Math.Pow((double)field.x, 2) + Math.Pow((double)field.y, 2)) / (float)Math.Sqrt(2);
    }

    /// <summary>
    /// Reciprocals of the bounds size, which turn world lengths into stroke-space units; a 10 × 6
    /// field gives (0.1, 0.1667).
    /// </summary>
    public Vector2 GetInkCollectorScaleVectorToInkSpace()
    {
        Vector2 field = new Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));
        return new Vector2(1 / Math.Abs(field.x), 1 / Math.Abs(field.y));
    }

    /// <summary>
    /// Uses the same shape choice as the preview. Circle or rectangle output needs at least two
    /// collected points.
    /// </summary>
    public Vector3[] GetPointsInWorldSpace(bool useCircleOrRect)
    {
        Vector3[] worldPoints;

        if ((CollectorMode == CollectorModeEnum.Circle) & useCircleOrRect)
        {
            worldPoints = GetCirclePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
        }
        else
        {
            if ((CollectorMode == CollectorModeEnum.Rectangle) & useCircleOrRect)
            {
                worldPoints = GetRectanglePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
            } else
            {
                worldPoints = m_CollectedPoints.ToArray();
            }
        }

        return worldPoints;
    }

    /// <summary>
    /// Reverses the stroke-space mapping, and sets z to the collider's min z minus
    /// InkOverlay.DEFAULT_Z. With the bounds from the example above, (0.5, 0.5) maps back to (0,
    /// 0).
    /// </summary>
    public Vector3 GetPointInWorldSpace(TPInk.Point p)
    {
        Vector3 corner = new Vector3(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.x, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.max.y, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.z);
        Vector2 field = new Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));

        return new Vector3(corner.x + p.X * field.x, corner.y - p.Y * field.y, corner.z - InkOverlay.DEFAULT_Z);
    }
    /// <summary>
    /// Applies the same inverse mapping to each point, reading the bounds again for every point.
    /// </summary>
    public Vector3[] GetPointsInWorldSpace(TPInk.Point[] points)
    {
        // inkGameObjectTopLeftCorner
        Vector3 corner;
        // inkGameObjectSize
        Vector2 field;
        List<Vector3> worldPoints = new List<UnityEngine.Vector3>();

        for (int i = 0; i < points.Length; i++)
        {
            // Copia para evitar a modificação da referência
            TPInk.Point p = points[i];

            corner = new Vector3(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.x, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.max.y, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.z);
            field = new Vector2(System.Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), System.Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));

            worldPoints.Add(new Vector3(corner.x + p.X * field.x, corner.y - p.Y * field.y, corner.z - InkOverlay.DEFAULT_Z));
        }

        return worldPoints.ToArray();
    }

    /// <summary>
    /// Forward mapping for a single point; the z value is ignored.
    /// </summary>
    public TPInk.Point GetPointInStrokeSpace(Vector3 strokePointWorldSpace)
    {
        // inkGameObjectTopLeftCorner
        Vector3 corner = new Vector3(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.x, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.max.y, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.z);
        // inkGameObjectSize
        Vector2 field = new Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));
        return new TPInk.Point((strokePointWorldSpace.x - corner.x) / field.x, (corner.y - strokePointWorldSpace.y) / field.y);
    }

    /// <summary>
    /// Forward mapping for an array, reading the bounds once.
    /// </summary>
    public TPInk.Point[] GetPointsInStrokeSpace(Vector3[] strokePoints)
    {
        TPInk.Point[] pointsinStrokeSpace = new TPInk.Point[strokePoints.Length];

        // inkGameObjectTopLeftCorner
        Vector3 inkGameObjectTopLeftCorner = new Vector3(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.x, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.max.y, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.z);
        // inkGameObjectSize
        Vector2 inkGameObjectSize = new UnityEngine.Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));

        for (int i = 0; i < strokePoints.Length; i++)
        {
            pointsinStrokeSpace[i].X = (strokePoints[i].x - inkGameObjectTopLeftCorner.x) / inkGameObjectSize.x;
            pointsinStrokeSpace[i].Y = (inkGameObjectTopLeftCorner.y - strokePoints[i].y) / inkGameObjectSize.y;
        }

        return pointsinStrokeSpace;
    }

    /// <summary>
    /// Selects the circle, rectangle or raw collected points as the preview does, then maps them
    /// with the forward formula.
    /// </summary>
    public TPInk.Point[] GetPointsInStrokeSpace(bool useCircleOrRect)
    {
        Vector3[] points;
        if ((CollectorMode == CollectorModeEnum.Circle) & useCircleOrRect)
        {
            points = GetCirclePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
        }
        else
        {
            if ((CollectorMode == CollectorModeEnum.Rectangle) & useCircleOrRect)
            {
                points = GetRectanglePoints(m_CollectedPoints[0], m_CollectedPoints[1]);
            } else
            {
                points = m_CollectedPoints.ToArray();
            }
        }

        TPInk.Point[] pointsinStrokeSpace = new TPInk.Point[points.Length];

        // inkGameObjectTopLeftCorner
        Vector3 inkGameObjectTopLeftCorner = new Vector3(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.x, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.max.y, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.z);
        // inkGameObjectSize
        Vector2 inkGameObjectSize = new UnityEngine.Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));

        for (int i = 0; i < points.Length; i++)
        {
            pointsinStrokeSpace[i].X = (points[i].x - inkGameObjectTopLeftCorner.x) / inkGameObjectSize.x;
            pointsinStrokeSpace[i].Y = (inkGameObjectTopLeftCorner.y - points[i].y) / inkGameObjectSize.y;
        }

        return pointsinStrokeSpace;
    }


    /// <summary>
    /// Copies the first collected point. When there is none, it outputs the zero vector and returns
    /// false.
    /// </summary>
    public bool GetPoint0in3DSpace(out Vector3 result)
    {

        if ((m_CollectedPoints != null) && (m_CollectedPoints.Count > 0))
        {
            result = new Vector3(m_CollectedPoints[0].x, m_CollectedPoints[0].y, m_CollectedPoints[0].z);
            return true;
        }
        result = new Vector3(0, 0, 0);
        return false;
    }

    /*
     * Método que transforma os pontos de um ralroLor.ink.Stoke na world space em stroke space
     */
    public TPInk.Point[] GetPointsInStrokeSpace(TPInk.Stroke s)
    {
        // Treats the stroke's point X and Y as world coordinates, subtracts the top-left corner
        // and divides by the size, then takes absolute values so both results are non-negative.
        // With the example bounds, (0,0) gives |(0+5)/10| = 0.5 and |(0−3)/6| = 0.5.
        TPInk.Point[] points = s.GetPoints();

        TPInk.Point[] newpoints = new TPInk.Point[points.Length];

        // inkGameObjectTopLeftCorner
        Vector3 inkGameObjectTopLeftCorner = new Vector3(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.x, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.max.y, m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.min.z);
        // inkGameObjectSize
        Vector2 inkGameObjectSize = new UnityEngine.Vector2(Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.x), Math.Abs(m_InkOverlay.m_ParentGameObject.GetComponent<Collider>().bounds.size.y));
        for (int i = 0; i < points.Length; i++)
        {
            newpoints[i].X = Math.Abs((points[i].X - inkGameObjectTopLeftCorner.x) / inkGameObjectSize.x);
            newpoints[i].Y = Math.Abs((points[i].Y - inkGameObjectTopLeftCorner.y) / inkGameObjectSize.y);
        }

        return newpoints;
    }

    /*
     * Método usado para finaliza um traço do tipo pontilhado
     */
    public List<StrokeGameObject> FinishStrokeAndConvertToDashed(bool a_Arrow, bool a_ScreenEnabled, bool a_SineEnabled, bool a_UseCircleOrRect, bool a_DoubleLineEnable)
    {
        // Returns null when no list exists or fewer than two points were collected.
        if (m_CollectedPoints == null)
        {
            return null;
        }
        if (m_CollectedPoints.Count < 2)
        {
            return null;
        }

        // Free strokes are smoothed the same way as on the solid path, before the stroke-space
        // points are computed.
        if (CollectorMode == CollectorModeEnum.Free)
        {
            // The smoothed points replace the shared list, so every later read below, in world
            // space or stroke space, sees the smoothed curve.
            m_CollectedPoints = InkUtils.GetBezierPoints(DoublePoints(m_CollectedPoints.ToArray(), 2), 32);
        }

        List<StrokeGameObject> newSGO = new List<StrokeGameObject>();
        
        List<Stroke> dashList = null;
        Stroke arrow = null;

        DrawingAttributes da = new DrawingAttributes();
        da.m_Color = new TPInk.Color(m_Color.r, m_Color.g, m_Color.b);
        da.Width = m_Width / (TPInk.Stroke.InkWidthScale * Main.scaleRatio);

        // These stroke-space points feed the plain dashes, the sine-branch arrow and the arrow or
        // screen marker.
        var pointsInStrokeSpace = GetPointsInStrokeSpace(a_UseCircleOrRect);

        

        if (a_SineEnabled)
        {
            // The sine stroke only serves as a template: it is cut into dashes and then deleted
            // from the ink. The sine branch always adds an arrow.
            Stroke sIn3DSpace  = InkUtils.CreateSineWaveStroke(GetPointsInWorldSpace(a_UseCircleOrRect), m_InkOverlay.Ink, da, this);

            if (sIn3DSpace != null)
            {
                dashList = InkUtils.CreateDashedStroke(sIn3DSpace.GetPoints(), m_InkOverlay.Ink, da, InkUtils.DASH_LENGTH, InkUtils.DASH_SPACE);
                m_InkOverlay.Ink.DeleteStroke(sIn3DSpace);
                arrow = InkUtils.CreateArrowInStroke(pointsInStrokeSpace, m_InkOverlay.Ink, da, this);
                StrokeGameObject sgo = new StrokeGameObject(arrow, m_InkOverlay);
                sgo.Show();
                newSGO.Add(sgo);
            }

        }
        else
        {
            if (a_DoubleLineEnable)
            {
                Vector3[] arrowWorldSpacePoints;
                // The arrow and double lines are built from world-space points. Each line is cut
                // into dashes and then deleted, so only the dashes and the arrow remain.
                arrow = InkUtils.CreateArrowInStroke(m_CollectedPoints.ToArray(), m_InkOverlay.Ink, da, this,InkUtils.SCREEN_DOUBLELINE_DISPLACEMENT * m_Width/Main.scaleRatio , out arrowWorldSpacePoints);
                List<Stroke> doubleLineStrokes = InkUtils.CreateDoubleLineStroke(m_CollectedPoints.ToArray(), m_InkOverlay.Ink, da, this, m_Width / Main.scaleRatio, arrowWorldSpacePoints);
                dashList = new List<Stroke>();
                foreach (Stroke ss in doubleLineStrokes)
                {
                    dashList.AddRange(InkUtils.CreateDashedStroke(ss.GetPoints(), m_InkOverlay.Ink, da, InkUtils.DASH_LENGTH, InkUtils.DASH_SPACE));
                    m_InkOverlay.DeleteStroke(ss);
                }

                StrokeGameObject arrowSGO = new StrokeGameObject(arrow, m_InkOverlay);
                arrowSGO.Show();
                newSGO.Add(arrowSGO);
            }
            else
            {
                // Plain dashes are laid along the stroke-space points using InkUtils.DASH_LENGTH
                // and InkUtils.DASH_SPACE.
                dashList = InkUtils.CreateDashedStroke(pointsInStrokeSpace, m_InkOverlay.Ink, da, InkUtils.DASH_LENGTH, InkUtils.DASH_SPACE);
            }
        }

        Stroke s = null;
        // If both decorations are requested, the arrow takes precedence over the screen marker.
        if (a_Arrow)
        {
            arrow = InkUtils.CreateArrowInStroke(pointsInStrokeSpace, m_InkOverlay.Ink, da, this);
            StrokeGameObject sgo2 = new StrokeGameObject(arrow, m_InkOverlay);
            sgo2.Show();
            newSGO.Add(sgo2);
        } else if (a_ScreenEnabled)
        {
            arrow = InkUtils.CreateScreenInStroke(pointsInStrokeSpace, m_InkOverlay.Ink, da, this);
            StrokeGameObject sgo2 = new StrokeGameObject(arrow, m_InkOverlay);
            sgo2.Show();
            newSGO.Add(sgo2);
        }


        if (dashList != null)
        {
            // Links the dashes into a ring like the double-line path does; after the loop, s holds
            // the last dash.
            for (int i = 0; i < dashList.Count; i++)
            {
                s = dashList[i];
                s.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_LINKEDLIST, dashList[(i + 1) % dashList.Count].Id);
                s.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE, dashList[dashList.Count - 1].Id);
                StrokeGameObject sgo = new StrokeGameObject(s, m_InkOverlay);
                newSGO.Add(sgo);
                sgo.Show();

            }
        }


        // The last dash becomes the reference. An arrow, if there is one, is spliced into the ring
        // just before the first dash. For example, with dashes [D1, D2, D3] and arrow X the ring
        // becomes D3→X→D1, the list becomes [D1, D2, X, D3], and it is registered under D3's id.
        if (s != null)
        {
            s.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_REFERENCE, 1);
            if (arrow != null)
            {
                arrow.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_LINKEDLIST, s.ExtendedProperties[TPInk.InkDefines.STROKE_DASHED_LINKEDLIST].Data);
                s.ExtendedProperties[TPInk.InkDefines.STROKE_DASHED_LINKEDLIST].Data = arrow.Id;
                arrow.ExtendedProperties.Add(TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE, s.ExtendedProperties[TPInk.InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data);
                dashList.Insert(dashList.Count - 1, arrow);
            }
            BoardManager.m_CurrentBoardView.m_DashStrokesHastable.Add(s.Id, dashList);
        }
        // DiscardStroke removes the preview and resets collection, as the solid path does.
        DiscardStroke();

        return newSGO;
    }

    /// <summary>
    /// Builds an arrow from an existing stroke's points and drawing attributes, cross-links the two
    /// ids, and shows the arrow only when show is true. The game object is returned either way.
    /// </summary>
    public StrokeGameObject CreateArrowStrokeFromStroke(Stroke s, bool show)
    {
        Stroke arrow = InkUtils.CreateArrowInStroke(s.GetPoints(), m_InkOverlay.Ink, s.DrawingAttributes, this);
        StrokeGameObject sgo = new StrokeGameObject(arrow, m_InkOverlay);

        arrow.ExtendedProperties.Add(TPInk.InkDefines.ARROW_POINT_GUID, s.Id);
        s.ExtendedProperties.Add(TPInk.InkDefines.ARROW_LINE_GUID, arrow.Id);

        if(show)
        {
            sgo.Show();
        }

        return sgo;

    }

    /// <summary>
    /// Same as the arrow builder, but creates a screen marker, linked through the same pair of
    /// arrow properties.
    /// </summary>
    public StrokeGameObject CreateScreenStrokeFromStroke(Stroke s, bool show)
    {

        Stroke arrow = InkUtils.CreateScreenInStroke(s.GetPoints(), m_InkOverlay.Ink, s.DrawingAttributes, this);
        StrokeGameObject sgo = new StrokeGameObject(arrow, m_InkOverlay);

        arrow.ExtendedProperties.Add(TPInk.InkDefines.ARROW_POINT_GUID, s.Id);
        s.ExtendedProperties.Add(TPInk.InkDefines.ARROW_LINE_GUID, arrow.Id);

        if (show)
        {
            sgo.Show();
        }

        return sgo;

    }
}
