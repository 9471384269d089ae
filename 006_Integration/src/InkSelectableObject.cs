/*
 * Lets a single ink stroke on the board be selected, recoloured, dragged and deleted, passing each
 * action on to its StrokeGameObject and the ink stroke model behind it. SetStrokeGameObject must
 * run first, because every other method reads the stroke it stores. A drag has two stages: Move
 * shifts only the rendered ink object, and FinishDragAndReleaseObject then either deletes the
 * stroke or writes the total displacement into its points and its ink-space stroke. On animated
 * boards, colour, move and delete changes also reach copies of the stroke in other frames, unless
 * the stroke carries the modified-path or associated-path property.
 */
using UnityEngine;

public class InkSelectableObject : SelectableObjectBehaviour
{
    private StrokeGameObject strokeGameObject;

    private EPOOutline.OutlineTarget outlineTarget;

    /// <summary>
    /// Set by the first Move of a drag and cleared in FinishDragAndReleaseObject, so that Move
    /// knows when a new drag starts.
    /// </summary>
    private bool dragging = false;

    /// <summary>
    /// Sum of every Move displacement in the current drag, reset to zero on the first Move of each
    /// drag.
    /// </summary>
    public Vector3 debugDisp = Vector3.zero;

    /// <summary>
    /// Cached world-to-ink-space scale, where zero means not yet fetched. Because it is static, it
    /// is fetched from the ink collector once and then shared by every instance.
    /// </summary>
    public static Vector2 inkScaleFromWorldToInkSpace = Vector2.zero;

    public void SetStrokeGameObject(StrokeGameObject aStrokeGameObject, Renderer inkRenderer)
    {
        strokeGameObject = aStrokeGameObject;
        // The outline and the highlight effect are each optional, and each is set up only if
        // present.
        if (outlineObject != null)
        {
            outlineObject.OutlineParameters.Color = StrokesParent.instance.defaultOutlineColor;
            outlineTarget = new EPOOutline.OutlineTarget(inkRenderer);
            // Move sets this flag again after every displacement, so the outline bounds keep up
            // with the moving ink.
            outlineTarget.ForceRecalculateBounds = true;
            outlineObject.OutlineTargets.Add(outlineTarget);
            // With fill turned off, the fill pass still gets a colour, namely opaque black.
            if (StrokesParent.instance.fillOutline)
                outlineObject.OutlineParameters.FillPass.SetColor ("_PublicColor", StrokesParent.instance.defaultOutlineFillColor);
            else
                outlineObject.OutlineParameters.FillPass.SetColor ("_PublicColor", new Color(0f, 0f, 0f, 1f));

            // The outline starts hidden.
            ShowOutline(false);
        }
        if (highlightEffect != null)
        {
            highlightEffect.AddRenderer(inkRenderer);
            highlightEffect.highlightColor = StrokesParent.instance.defaultOutlineFillColor;
            highlightEffect.outlineColor = StrokesParent.instance.defaultOutlineColor;
            highlightEffect.Refresh();
        }
    }

    public override bool canChangeColor()
    {
        return true;
    }

    public override bool canRotate()
    {
        return false;
    }

    public override bool canMove()
    {
        // On an animated board, a stroke can be moved only if it is in the current frame's stroke
        // list. On a static board, every stroke can be moved.
        if (BoardManager.IsCurrentBoardAnimated())
        {
            if (((AnimatedBoardView)BoardManager.m_CurrentBoardView).m_BoardFrames[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].Strokes.Contains(strokeGameObject))
            {
                return true;
            }
            return false;
        }
        return true;
    }

    public override bool canScale()
    {
        return false;
    }

    public override bool canDuplicate()
    {
        return false;
    }

    public override void SetColor(Color a_Color)
    {
        if (strokeGameObject == null || strokeGameObject.m_InkGameObject == null)
        {
            return;
        }
        // The change is applied to the ink model as well as the renderer, because GetCurrentColor
        // reads the colour back from the model, not from the material.
        Renderer inkRenderer = strokeGameObject.m_InkGameObject.GetComponent<Renderer>();
        Color color = inkRenderer.materials[0].color;
        // Keeps the ink's existing opacity. For example, a material alpha of 0.5 and a picked
        // colour of (1,0,0,1) give (1,0,0,0.5).
        a_Color.a = inkRenderer.materials[0].color.a;
        inkRenderer.materials[0].color = a_Color;
        inkRenderer.materials[0].SetColor("_Color", a_Color);
        if (strokeGameObject.m_AssociatedStroke != null)
        {
            // The ink model colour takes only RGB.
            strokeGameObject.m_AssociatedStroke.DrawingAttributes.Color = new TaldeLin.Prancheta.TPInk.Color(a_Color.r, a_Color.g, a_Color.b);
            // A stroke that has both an associated path and an arrow point is linked to a separate
            // arrow stroke, which gets the same colour.
            if (strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_ASSOCIATED_PATH) && strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.ARROW_POINT_GUID))
            {
                TaldeLin.Prancheta.TPInk.Stroke arrowAssociatedStroke = BoardManager.m_CurrentBoardView.GetArrowAssociatedStroke(strokeGameObject.m_AssociatedStroke);
                if (arrowAssociatedStroke != null)
                {
                    arrowAssociatedStroke.DrawingAttributes.Color = new TaldeLin.Prancheta.TPInk.Color(a_Color.r, a_Color.g, a_Color.b);
                }
            }
            if (BoardManager.IsCurrentBoardAnimated() && !strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_MODIFIED_PATH) && !strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_ASSOCIATED_PATH))
            {
                foreach (StrokeGameObject copiedStrokesFromOtherFrame in BoardManager.m_CurrentBoardView.GetCopiedStrokesFromOtherFrames(strokeGameObject, 0))
                {
                    copiedStrokesFromOtherFrame.m_AssociatedStroke.DrawingAttributes.Color = new TaldeLin.Prancheta.TPInk.Color(a_Color.r, a_Color.g, a_Color.b);
                }
            }
        }
        // The shaded companion object is optional, and the method ends here when there is none.
        if (!(strokeGameObject.m_ShadedGameObject != null))
        {
            return;
        }
        Renderer shadedRenderer = strokeGameObject.m_ShadedGameObject.GetComponent<Renderer>();
        if (shadedRenderer != null)
        {
            shadedRenderer.materials[0].color = a_Color;
            // The shaded layer keeps the chosen RGB but always uses the fixed DEFAULT_ALPHA_SHADE
            // opacity.
            shadedRenderer.materials[0].SetColor("_ShadedColor", new Color(a_Color.r, a_Color.g, a_Color.b, StrokeGameObject.DEFAULT_ALPHA_SHADE));
        }
    }

    public override void Delete()
    {
        if (strokeGameObject == null || strokeGameObject.m_InkGameObject == null)
        {
            return;
        }
        // The copies in other frames are deleted first, and the stroke itself is deleted last.
        if (BoardManager.IsCurrentBoardAnimated() && !strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_MODIFIED_PATH) && !strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_ASSOCIATED_PATH))
        {
            foreach (StrokeGameObject copiedStrokesFromOtherFrame in BoardManager.m_CurrentBoardView.GetCopiedStrokesFromOtherFrames(strokeGameObject, ((AnimatedBoardView)BoardManager.m_CurrentBoardView).CurrentFrame))
            {
                // A copy whose ink stroke lacks the AUX_FRAME_NUM property is deleted with frame
                // number -1, the same value used for the stroke itself below.
                int frameNum = -1;
                if (copiedStrokesFromOtherFrame.m_AssociatedStroke != null && copiedStrokesFromOtherFrame.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.AUX_FRAME_NUM))
                {
                    frameNum = copiedStrokesFromOtherFrame.m_AssociatedStroke.ExtendedProperties[TaldeLin.Prancheta.TPInk.InkDefines.AUX_FRAME_NUM].Data;
                }
                BoardManager.m_CurrentBoardView.DeleteStroke(null, copiedStrokesFromOtherFrame, frameNum);
            }
        }
        BoardManager.m_CurrentBoardView.DeleteStroke(null, strokeGameObject, -1);
    }

    public override Color GetCurrentColor()
    {
        if (strokeGameObject == null || strokeGameObject.m_InkGameObject == null)
        {
            return Color.black;
        }
        // Colour comes from the ink model's drawing attributes, with alpha 1. Black is returned
        // when the stroke, its ink object or its colour is absent.
        if (strokeGameObject.m_AssociatedStroke != null && strokeGameObject.m_AssociatedStroke.DrawingAttributes != null && strokeGameObject.m_AssociatedStroke.DrawingAttributes.Color != null)
        {
            return new Color(strokeGameObject.m_AssociatedStroke.DrawingAttributes.Color.r, strokeGameObject.m_AssociatedStroke.DrawingAttributes.Color.g, strokeGameObject.m_AssociatedStroke.DrawingAttributes.Color.b);
        }
        return Color.black;
    }

    public override object GetAssociatedObject()
    {
        return strokeGameObject.m_AssociatedStroke;
    }

    /// <summary>
    /// Only the rendered transform moves here. The stroke points and the ink model are updated
    /// once, in FinishDragAndReleaseObject.
    /// </summary>
    public override void Move(Vector3 disp)
    {
        if (!dragging)
        {
            debugDisp = Vector3.zero;
            dragging = true;
        }
        debugDisp += disp;
        if (strokeGameObject != null)
        {
            if (outlineTarget != null)
            {
                outlineTarget.ForceRecalculateBounds = true;
            }
            strokeGameObject.m_InkGameObject.transform.position += disp;
        }
    }

    /// <summary>
    /// Tests whether the stroke's bounds, shifted by desiredDelta, would miss the 2D field. Without
    /// a mesh collider, it always answers false.
    /// </summary>
    public override bool WouldMoveRemoveObject(Vector3 desiredDelta)
    {
        bool isInField = true;
        if (strokeGameObject.meshCollider != null)
        {
            Collider field2DCollider = BoardManager.Field2DCollider;
            MeshCollider meshCollider = strokeGameObject.meshCollider;
            Vector3 movedMin = meshCollider.bounds.min + desiredDelta;
            Vector3 movedMax = meshCollider.bounds.max + desiredDelta;
            // On each of x and y, the stroke overlaps the field if its moved min lies inside, its
            // moved max lies inside, or it spans the whole field. Both axes must overlap, and z is
            // ignored. For example, with field x from -5 to 5, stroke x from 6 to 8 and delta -2,
            // the moved range is 4 to 6, and 4 lies inside.
            isInField = ((movedMin.x >= field2DCollider.bounds.min.x && movedMin.x <= field2DCollider.bounds.max.x) || (movedMax.x >= field2DCollider.bounds.min.x && movedMax.x <= field2DCollider.bounds.max.x) || (movedMin.x < field2DCollider.bounds.min.x && movedMax.x > field2DCollider.bounds.max.x)) && ((movedMin.y >= field2DCollider.bounds.min.y && movedMin.y <= field2DCollider.bounds.max.y) || (movedMax.y >= field2DCollider.bounds.min.y && movedMax.y <= field2DCollider.bounds.max.y) || (movedMin.y < field2DCollider.bounds.min.y && movedMax.y > field2DCollider.bounds.max.y));
        }
        return !isInField;
    }

    public override void FinishDragAndReleaseObject(bool infield, Vector3 totalDisplacementWorldSpace)
    {
        // Releasing the stroke outside the field deletes it instead of committing the move.
        if (!infield)
        {
            Delete();
            return;
        }
        dragging = false;
        strokeGameObject.MovePoints(totalDisplacementWorldSpace);
        if (inkScaleFromWorldToInkSpace == Vector2.zero)
        {
            inkScaleFromWorldToInkSpace = BoardManager.m_CurrentBoardView.m_InkOverlay.m_InkCollector.GetInkCollectorScaleVectorToInkSpace();
        }
        // The z component is dropped, and x and y are scaled separately. For example, world
        // (2,3,0) with a scale of (100,50) gives an ink displacement of (200,150).
        Vector3 inkDisplacement = (Vector2)totalDisplacementWorldSpace * inkScaleFromWorldToInkSpace;
        if (BoardManager.IsCurrentBoardAnimated() && !strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_MODIFIED_PATH) && !strokeGameObject.m_AssociatedStroke.ExtendedProperties.Contains(TaldeLin.Prancheta.TPInk.InkDefines.STROKE_ASSOCIATED_PATH))
        {
            foreach (StrokeGameObject copiedStrokesFromOtherFrame in BoardManager.m_CurrentBoardView.GetCopiedStrokesFromOtherFrames(strokeGameObject, 0))
            {
                // The ink-space y offset is passed with its sign flipped, so the example above
                // translates by (200,-150). Each copy gets both the ink-space translation and the
                // world-space point move.
                copiedStrokesFromOtherFrame.m_AssociatedStroke.ScaleAndTranslate(1f, 1f, inkDisplacement.x, -1f * inkDisplacement.y);
                copiedStrokesFromOtherFrame.MovePoints(totalDisplacementWorldSpace);
            }
        }
        strokeGameObject.m_AssociatedStroke.ScaleAndTranslate(1f, 1f, inkDisplacement.x, -1f * inkDisplacement.y);
    }

    public override string GetObjectDebugName()
    {
        return "InkSelectableObject";
    }

    public override GameObject GetRootGameObject()
    {
        // The selectable sits on a child object, so its parent is treated as the root.
        return base.transform.parent.gameObject;
    }
}
