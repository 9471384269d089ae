/*
 * Keeps one StrokeGameObject wrapper per stroke and shows, hides or releases those wrappers on
 * request. Wrappers sit in a list, which drives showing, hiding and releasing, and in a dictionary
 * keyed by stroke, which serves lookup and removal by stroke. ResetInk rebuilds both from the
 * overlay's ink. New wrappers stay unshown until RenderInk runs.
 */
using System.Collections.Generic;

using UnityEngine;
using TaldeLin.Prancheta.TPInk;

/// <summary>
/// Renderer class is for rendering the strokes that are already collected or are waiting for processing
/// No input is dealt with this class. An external class has to deal with input and decides what has to rendered
/// Possibly a helper class
/// The rendered output is not checked for point count equlity
/// The rendered output is not checked to have been continous in time
/// </summary>
public class InkRenderer
{
    private InkOverlay m_InkOverlay;
    /// <summary>
    /// Adding the same stroke twice leaves both wrappers here, while the map keeps only the newer
    /// one.
    /// </summary>
    private List<StrokeGameObject> m_ListOfStrokeGameObject;
    private Dictionary<TaldeLin.Prancheta.TPInk.Stroke, StrokeGameObject> m_MapStrokeToGameObject;

    public InkRenderer(InkOverlay a_InkOverlay)
    {
        m_InkOverlay = a_InkOverlay;
        m_ListOfStrokeGameObject = new List<StrokeGameObject>();
        m_MapStrokeToGameObject = new Dictionary<TaldeLin.Prancheta.TPInk.Stroke, StrokeGameObject>();
        // The overlay's Ink must already be readable at this point, because ResetInk walks its
        // strokes.
        ResetInk();
    }

    public void ResetInk()
    {
        // Wrappers built for earlier ink are released before the current strokes are wrapped
        // again.
        ReleaseAll();

        foreach (var s in m_InkOverlay.Ink.Strokes)
        {
            AddStroke(s);
        }
    }


    public StrokeGameObject AddStroke(TaldeLin.Prancheta.TPInk.Stroke a_Stroke)
    {
        var newStroke = new StrokeGameObject(a_Stroke, m_InkOverlay);

        m_ListOfStrokeGameObject.Add(newStroke);
        // Remove-then-Add replaces an existing entry; Dictionary.Add alone would throw on a
        // duplicate key.
        if (m_MapStrokeToGameObject.ContainsKey(a_Stroke))
        {
            m_MapStrokeToGameObject.Remove(a_Stroke);
        }
        m_MapStrokeToGameObject.Add(a_Stroke, newStroke);

        return newStroke;
    }

    public void AddStroke(TaldeLin.Prancheta.TPInk.Stroke a_Stroke, StrokeGameObject a_StrokeGameObject)
    {       
        m_ListOfStrokeGameObject.Add(a_StrokeGameObject);
        if (m_MapStrokeToGameObject.ContainsKey(a_Stroke))
        {
            m_MapStrokeToGameObject.Remove(a_Stroke);
        }
        m_MapStrokeToGameObject.Add(a_Stroke, a_StrokeGameObject);
    }

    public void RemoveStroke(TaldeLin.Prancheta.TPInk.Stroke a_Stroke)
    {
        StrokeGameObject associatedGameObjectStroke = null;
        try
        {
            // The indexer throws for a stroke that is not mapped, and the empty catch makes that a
            // silent no-op.
            associatedGameObjectStroke = m_MapStrokeToGameObject[a_Stroke]; 
        }
        catch { }

        try
        {
            if (associatedGameObjectStroke != null)
            {
                // The wrapper is released before its entries leave the map and the list.
                associatedGameObjectStroke.ReleaseGameObject();
                m_MapStrokeToGameObject.Remove(a_Stroke);
                m_ListOfStrokeGameObject.Remove(associatedGameObjectStroke);
            }
        }
        catch { }
    }

    public void RemoveStroke(StrokeGameObject a_Stroke)
    {
        try
        {
            // A null wrapper is ignored, and any exception during release or removal is swallowed.
            if (a_Stroke != null)
            {
                a_Stroke.ReleaseGameObject();
                m_MapStrokeToGameObject.Remove(a_Stroke.m_AssociatedStroke);
                m_ListOfStrokeGameObject.Remove(a_Stroke);
            }
        }
        catch { }
    }

    public StrokeGameObject GetAssociatedStrokeGameObject(TaldeLin.Prancheta.TPInk.Stroke a_Stroke)
    {
        StrokeGameObject associatedGameObjectStroke = null;
        try
        {
            // Yields null when the stroke has no wrapper.
            associatedGameObjectStroke = m_MapStrokeToGameObject[a_Stroke];

        }
        catch { }

        return associatedGameObjectStroke;
    }

    public void RenderInk()
    {
        foreach (var s in m_ListOfStrokeGameObject)
        {
            s.Show();
        }
    }

    public void HideInk()
    {
        foreach (var s in m_ListOfStrokeGameObject)
        {
            s.Hide();
        }
    }

    private bool m_Visible;
    public bool Visible
    {
        get => m_Visible;
        set
        {
            // Every wrapper is shown or hidden even when the value has not changed.
            m_Visible = value;
            if (m_Visible)
            {
                RenderInk();
            } else
            {
                HideInk();
            }
        }
    }

    public void VisibleEnableWithoutRendering()
    {
        // Only the flag is set; no wrapper is shown until RenderInk is called.
        m_Visible = true;
    }

    public void ReleaseAll()
    {
        foreach (var s in m_ListOfStrokeGameObject)
        {
            s.ReleaseGameObject();
        }

        // Both collections are cleared together, so the list and the map stay in step.
        m_ListOfStrokeGameObject.Clear();
        m_MapStrokeToGameObject.Clear();
    }

}
