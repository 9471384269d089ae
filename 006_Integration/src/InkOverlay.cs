using System;
using System.Collections.Generic;
using UnityEngine;
using TaldeLin.Prancheta.TPInk;

/// <summary>
/// Pairs an Ink stroke collection with a collector for pointer input and a renderer that keeps one
/// StrokeGameObject per stroke.
/// </summary>
public class InkOverlay
{

    // This is an unity entity and will be destroyed when the Ink Overlay Object is destroyed.
    public GameObject m_ParentGameObject;

    private Ink m_Ink;

    public InkRenderer m_InkRenderer;
    public InkCollector m_InkCollector;

    public object m_AssociatedParentObject;

    public enum InkOverlayEditingMode { Ink, Delete, Select, None };

    public static class InkInteractionMode
    {
        // Strokes drawn while an object is dragged are collected in the Ink mode.
        public const InkOverlayEditingMode Highlight = InkOverlayEditingMode.Ink;
    }

    private InkOverlayEditingMode m_EditingMode = InkOverlayEditingMode.None;

    public static float DEFAULT_Z;

    public InkOverlayEditingMode EditingMode
    {
        get => m_EditingMode;
        set
        {
            // Only a real change discards the in-progress stroke, so assigning the current mode
            // again keeps a collection alive.
            if (m_EditingMode != value)
            {
                // discard any current collection on editing mode changes
                m_InkCollector.DiscardStroke();
                m_EditingMode = value;
            }
        }
    }
    public InkOverlay(GameObject a_GameObject, Ink a_Ink, object a_Parent)
    {
        m_ParentGameObject = a_GameObject;
        m_Ink = a_Ink;
        m_AssociatedParentObject = a_Parent;
        // Collector and renderer are built after m_Ink is set because the renderer constructor
        // reads Ink.Strokes at once.
        m_InkCollector = new InkCollector(this);
        m_InkRenderer = new InkRenderer(this);
        
    }

    /// <summary>
    /// Call whenever you need ink redrawing and renderer state recomputing. Not a heavy operation.
    /// </summary>
    public void Refresh()
    {
        m_InkRenderer.RenderInk();        
    }

    public void ReleaseAll()
    {
        m_InkRenderer.ReleaseAll();
    }


    public Ink Ink
    {
        get => m_Ink;
        set
        {
            m_Ink = value;
            // Swapping the Ink releases every existing stroke object and rebuilds them from the
            // new strokes; they stay hidden until Refresh.
            m_InkRenderer.ResetInk();
        }
    }
    
     
    private bool m_Visible;
    public bool Visible
    {
        get => m_Visible;
        set
        {
            m_Visible = value;
            // Assigning true redraws every stroke and false hides them, even when the value is
            // unchanged.
            m_InkRenderer.Visible = m_Visible;
        }
    }

    /// <summary>
    /// Adds a list of strokes to the InkOverlay.
    /// </summary>
    /// <param name="a_Strokes"></param>
    /// <returns></returns>
    public List<StrokeGameObject> AddStrokesFromFile(List<TaldeLin.Prancheta.TPInk.Stroke> a_Strokes)
    {
        List<StrokeGameObject> newStrokes = new List<StrokeGameObject>();

        foreach (var s in a_Strokes)
        {                        
            newStrokes.Add(m_InkRenderer.AddStroke(s));
        }
        return newStrokes;  // We just created, but it wont be rendered until we call refresh.
    }

    public void VisibleEnableWithoutRendering()
    {
        // Sets the flag on both overlay and renderer without showing any stroke, so strokes stay
        // hidden until Refresh.
        m_Visible = true;
        m_InkRenderer.VisibleEnableWithoutRendering();
    }


    public void AddPointsToCollectedStroke(Vector3 a_PointInUnitySpace, bool a_StartCollecting)
    {
        // ink mode only
        if (m_EditingMode == InkOverlayEditingMode.Ink)
        {
            // check if we should start a new stroke, only if there is not a collection in courseor another point was already started.
            if (((!m_InkCollector.Collecting || m_InkCollector.GetNumberOfPointsInCurrentStroke() == 1) && a_StartCollecting))
            {
                // start stroke
                m_InkCollector.StartStroke();
            }

            // Points arriving before any start request are dropped, since nothing is collecting.
            if (m_InkCollector.Collecting)
            {
                // add a point
                m_InkCollector.AddPointToStroke(a_PointInUnitySpace, true, false);
            }
        }
    }

    /// <summary>
    /// Returns null outside Ink mode or when no stroke is being collected; otherwise the list may
    /// be null or hold several strokes.
    /// </summary>
    public List<StrokeGameObject> FinishPointsCollection(bool ignoreModifiers, bool useCircleOrRectangle)
    {
        // ink mode only
        if ((m_EditingMode == InkOverlayEditingMode.Ink) && m_InkCollector.Collecting)
        {
            List<StrokeGameObject> newStrokes;

            // When modifiers are ignored every style is forced off, but the circle or rectangle
            // choice still applies.
            if (ignoreModifiers == false)
            {
                newStrokes = m_InkCollector.FinishStroke(InkCollector.ArrowEnabled, InkCollector.DashEnabled, InkCollector.ScreenEnabled, InkCollector.SineEnabled, useCircleOrRectangle, InkCollector.ShadedEnabled, false, InkCollector.DoubleLineEnable);                
            }
            else
            {
                newStrokes = m_InkCollector.FinishStroke(false, false, false, false, useCircleOrRectangle, false, false, false);
            }

            if (newStrokes != null)
            {
                foreach (var s in newStrokes)
                {
                    // Stroke objects without an associated stroke are returned to the caller yet
                    // never registered with the renderer.
                    if (s.m_AssociatedStroke != null)
                    {
                        m_InkRenderer.AddStroke(s.m_AssociatedStroke, s); // We just created, but it wont be rendered until we call refresh.
                    }
                }
            }

            return newStrokes;
        }
        else
        {
            return null;
        }
    }

    //Public API: will be use to create strokes from points.
    /// <summary>
    /// Use-case: adding a stroke from points using public API
    /// Does not add ink to any collection,
    /// Points are Vector3 points in Unity space
    /// Might return a list of StrokeGameObject that has more than one stroke
    /// </summary>
    public List<StrokeGameObject> CreateStrokeFromSpacePoints(Vector3[] aSourceStrokePoints, bool a_Dashed, bool a_Screen, bool a_Sine, bool a_CircleOrRect, bool ignoreControlPoint, bool a_DoubleLine)
    {
        // Returns null rather than interrupting a stroke the user is drawing.
        if (m_InkCollector.Collecting == true)
        {
            return null;
        }

        m_InkCollector.StartStroke();

        foreach (var point in aSourceStrokePoints)
        {
            // The circle or rectangle flag is passed in the second argument, where pointer input
            // passes true.
            m_InkCollector.AddPointToStroke(point, a_CircleOrRect, ignoreControlPoint);
        }

        // Arrow and shading are always off on this path.
        var newStrokes = m_InkCollector.FinishStroke(false, a_Dashed, a_Screen, a_Sine, a_CircleOrRect, false, ignoreControlPoint, a_DoubleLine);

        if (newStrokes != null)
        {
            foreach (var s in newStrokes)
            {
                if (s.m_AssociatedStroke != null)
                {
                    m_InkRenderer.AddStroke(s.m_AssociatedStroke, s); // We just created, but it wont be rendered until we call refresh.
                }
            }
        }

        // Here we should return strokegameobject
        return newStrokes;
    }

    // Create a new stroke from stroke data
    public StrokeGameObject CreateArrowStrokeFromStroke(TaldeLin.Prancheta.TPInk.Stroke s, bool show)
    {
        var arrowSGO = m_InkCollector.CreateArrowStrokeFromStroke(s, show);

        if (arrowSGO != null)
        {
            if (arrowSGO.m_AssociatedStroke != null)
            {
                m_InkRenderer.AddStroke(arrowSGO.m_AssociatedStroke, arrowSGO);   // Here, the added element will not render until next Refresh call. 
            }
        }

        return arrowSGO;
    }

    // Create a new stroke from stroke data
    public StrokeGameObject CreateScreenStrokeFromStroke(TaldeLin.Prancheta.TPInk.Stroke s, bool show)
    {
        var screenSGO = m_InkCollector.CreateScreenStrokeFromStroke(s, show);

        if (screenSGO != null)
        {
            if (screenSGO.m_AssociatedStroke != null)
            {
                m_InkRenderer.AddStroke(screenSGO.m_AssociatedStroke, screenSGO);   // Here, the added element will not render until next Refresh call. 
            }
        }

        return screenSGO;
    }

    public StrokeGameObject CopyStrokeGameObject(StrokeGameObject s, bool newID)
    {
        TaldeLin.Prancheta.TPInk.Stroke newStroke;

        // Instead of cloning the element, what we really want is to 
        // duplicate the same stroke which now initById should be false
        if (newID == false)
        {
            newStroke = (Stroke)s.m_AssociatedStroke.Clone();
            Ink.AddStroke(newStroke);
        }
        else
        {
            newStroke = (Stroke)s.m_AssociatedStroke.Copy(this.Ink);
        }

        var copySGO = new StrokeGameObject(newStroke, this);

        // copySGO comes from a constructor and cannot be null here.
        if (copySGO != null)
        {
            if (copySGO.m_AssociatedStroke != null)
            {
                this.m_InkRenderer.AddStroke(copySGO.m_AssociatedStroke, copySGO);   // Here, the added element will not render until next Refresh call. 
            }
        }

        return copySGO;
    }

    public void DeleteStroke(StrokeGameObject sgo)
    {
        // Removes the stroke from the Ink first, then releases its object and drops it from both
        // renderer collections.
        Ink.DeleteStroke(sgo.m_AssociatedStroke);
        m_InkRenderer.RemoveStroke(sgo);
    }
    public void DeleteStroke(TaldeLin.Prancheta.TPInk.Stroke stroke)
    {
        Ink.DeleteStroke(stroke);
        m_InkRenderer.RemoveStroke(stroke);
    }
}
