/*
 * Holds one player's state for one animation frame (position, angle, facing, in-field and flying
 * flags, actions and possessed ball id) together with the ink stroke drawn as that player's
 * movement path, its end symbol and any styled copies generated from it. Assigning a stroke
 * through AssociatedStroke deletes the previous stroke and its generated copies from the current
 * animated board's ink overlay, then caches the new path's length. The Generate methods build
 * double-line, sine or dashed copies of the path, link them to it through extended properties and
 * add them to m_AnimationModifiedStroke. While that list is non-empty, the transparency and shadow
 * updates show the copies and hide the plain path.
 */
using System;
using System.Collections.Generic;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using Color = UnityEngine.Color;

public class AnimatedPlayerFrameModel
{
	public enum END_SYMBOL_TYPE
	{
		ARROW = 0,
		SCREEN = 1,
		SINE_LINE = 2,
		DOUBLE_LINE = 3
	}

	/// <summary>
	/// Styled copies made by the Generate methods; they are deleted from the overlay when the path
	/// stroke is replaced or cleared.
	/// </summary>
	private List<StrokeGameObject> m_AnimationModifiedStroke = new List<StrokeGameObject>();

	private StrokeGameObject m_AnimationStroke;

	private StrokeGameObject m_AnimationStrokeEndSymbol;

	public AnimationAction.ACTION_TYPE m_3DAnimationAction = AnimationAction.ACTION_TYPE.UNSET;

	public AnimationAction.ACTION_TYPE m_3DGKBlockAction = AnimationAction.ACTION_TYPE.UNSET;

	public AnimatedObjectView.BodyOrientation m_BodyOrientation;

	public bool m_IsActionMirrored;

	public Vector3 m_Position;

	public bool m_InField;

	public float m_Angle;

	public float m_PathAngle = float.MaxValue;

	public bool m_IsFlying;

	public Guid m_PossessedBallId;

	private bool m_UserInkPath;

	/// <summary>
	/// Planar length of the path stroke, set by SetStroke; zero when no stroke is assigned.
	/// </summary>
	public float m_AssociatedStrokeLength;

	public float m_AssociatedStrokeLengthInkSpace;

	/// <summary>
	/// Cumulative length at each space point of the path, indexed like m_SpacePoints, so index 0 is
	/// always zero and the last entry equals the total length.
	/// </summary>
	public float[] m_AccLength;

	public bool InField
	{
		get
		{
			return m_InField;
		}
		set
		{
			// Leaving the field also removes the path, because SetStroke(null) deletes the stroke
			// and its copies from the overlay.
			m_InField = value;
			if (!m_InField)
			{
				SetStroke(null);
			}
		}
	}

	public Vector3 Position
	{
		get
		{
			return m_Position;
		}
		set
		{
			// Copies the components into the existing field rather than replacing the whole
			// vector.
			m_Position.x = value.x;
			m_Position.y = value.y;
			m_Position.z = value.z;
		}
	}

	public StrokeGameObject AssociatedStroke
	{
		get
		{
			return m_AnimationStroke;
		}
		set
		{
			SetStroke(value);
		}
	}

	public List<StrokeGameObject> AnimationModifiedStrokeList
	{
		get
		{
			return m_AnimationModifiedStroke;
		}
	}

	public StrokeGameObject AssociatedStrokeEndSymbol
	{
		get
		{
			return m_AnimationStrokeEndSymbol;
		}
		set
		{
			SetEndSymbolStroke(value);
		}
	}

	public bool AssociatedStrokeUserPath
	{
		get
		{
			return m_UserInkPath;
		}
		set
		{
			m_UserInkPath = value;
		}
	}

	public AnimatedPlayerFrameModel()
	{
		m_Position = new Vector3(0f, 0f, 0f);
		m_InField = false;
		m_IsFlying = false;
		m_UserInkPath = false;
		m_AssociatedStrokeLength = 0f;
		m_Angle = 0f;
	}

	/// <summary>
	/// Replaces the path stroke: the old stroke is deleted from the current animated board's
	/// overlay, then its generated copies, because those copies belong to the old path.
	/// </summary>
	private void SetStroke(StrokeGameObject a_Stroke)
	{
		if (m_AnimationStroke != null)
		{
			AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.DeleteStroke(m_AnimationStroke);
			if (m_AnimationModifiedStroke.Count > 0)
			{
				RemoveModifiedStroke();
			}
		}
		m_AnimationStroke = a_Stroke;
		if (a_Stroke != null)
		{
			// CalculateStrokeLenght also refills m_AccLength as a side effect, and the ink-space
			// length starts out equal to the plain length.
			m_AssociatedStrokeLength = CalculateStrokeLenght(a_Stroke);
			m_AssociatedStrokeLengthInkSpace = m_AssociatedStrokeLength;
		}
		else
		{
			m_AssociatedStrokeLength = 0f;
		}
	}

	private void RemoveModifiedStroke()
	{
		foreach (StrokeGameObject item in m_AnimationModifiedStroke)
		{
			AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.DeleteStroke(item);
		}
		m_AnimationModifiedStroke.Clear();
	}

	/// <summary>
	/// Builds a double line along the path that ends in an arrow head. The head is made first,
	/// pulled back by a displacement scaled by the stroke width, and its head points bound where
	/// the two lines stop. Returns false and adds nothing when no line pieces come back.
	/// AssociatedStroke must be set, since its space points and drawing attributes are read before
	/// any null check.
	/// </summary>
	public bool GenerateDoubleLine(InkOverlay a_Ink, bool a_Show, bool a_Dashed = false)
	{
		Vector3[] a_HeadPoints;
		Stroke stroke = InkUtils.CreateArrowInStroke(m_AnimationStroke.m_SpacePoints, a_Ink.Ink, m_AnimationStroke.m_AssociatedStroke.DrawingAttributes, a_Ink.m_InkCollector, InkUtils.SCREEN_DOUBLELINE_DISPLACEMENT * m_AnimationStroke.m_AssociatedStroke.DrawingAttributes.Width * (Stroke.InkWidthScale * Main.scaleRatio), out a_HeadPoints);
		List<Stroke> list = InkUtils.CreateDoubleLineStroke(m_AnimationStroke.m_SpacePoints, a_Ink.Ink, m_AnimationStroke.m_AssociatedStroke.DrawingAttributes, a_Ink.m_InkCollector, m_AnimationStroke.m_AssociatedStroke.DrawingAttributes.Width * (Stroke.InkWidthScale * Main.scaleRatio), a_HeadPoints);
		if (list != null && list.Count > 0)
		{
			List<Stroke> pieces = new List<Stroke>();
			pieces.Add(stroke);
			pieces.AddRange(list);
			if (pieces != null)
			{
				Stroke piece = null;
				// Links the pieces in a ring: with pieces A (the head), B and C, A points to B, B
				// to C and C back to A, and all three name C as their reference.
				for (int i = 0; i < pieces.Count; i++)
				{
					piece = pieces[i];
					piece.ExtendedProperties.Add(InkDefines.STROKE_DASHED_LINKEDLIST, pieces[(i + 1) % pieces.Count].Id);
					piece.ExtendedProperties.Add(InkDefines.STROKE_DASHED_LINKTOREFERENCE, pieces[pieces.Count - 1].Id);
					if (m_AnimationStroke != null && m_AnimationStroke.m_AssociatedStroke != null)
					{
						piece.ExtendedProperties.Add(InkDefines.STROKE_MODIFIED_PATH, m_AnimationStroke.m_AssociatedStroke.Id);
					}
					StrokeGameObject strokeGameObject = new StrokeGameObject(piece, a_Ink);
					m_AnimationModifiedStroke.Add(strokeGameObject);
					a_Ink.m_InkRenderer.AddStroke(piece, strokeGameObject);
					if (a_Show)
					{
						strokeGameObject.Show();
					}
					else
					{
						strokeGameObject.Hide();
					}
				}
				// After the loop piece holds the last one, which becomes the group reference the
				// base stroke links to.
				if (piece != null && pieces != null)
				{
					// The base path records the reference copy, and the board's dash table maps
					// that id to the whole group; an older entry under the same id is removed
					// first so Add cannot throw on a duplicate key.
					m_AnimationStroke.m_AssociatedStroke.ExtendedProperties.Add(InkDefines.STROKE_MODIFIED_PATH_LINK_TO_MODIFIED, piece.Id);
					piece.ExtendedProperties.Add(InkDefines.STROKE_DASHED_REFERENCE, 1);
					if (BoardManager.m_CurrentBoardView.m_DashStrokesHastable.ContainsKey(piece.Id))
					{
						BoardManager.m_CurrentBoardView.m_DashStrokesHastable.Remove(piece.Id);
					}
					BoardManager.m_CurrentBoardView.m_DashStrokesHastable.Add(piece.Id, pieces);
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a single wavy copy of the path. Unlike the dashed and double-line forms, it gets no
	/// ring links and no dash table entry, only the link back to the path and the path's link to
	/// it.
	/// </summary>
	public bool GenerateSineStroke(InkOverlay a_Ink, bool a_Show)
	{
		Stroke stroke = InkUtils.CreateSineWaveStroke(m_AnimationStroke.m_SpacePoints, a_Ink.Ink, m_AnimationStroke.m_AssociatedStroke.DrawingAttributes, a_Ink.m_InkCollector);
		if (stroke != null)
		{
			StrokeGameObject strokeGameObject = new StrokeGameObject(stroke, a_Ink);
			if (m_AnimationStroke != null && m_AnimationStroke.m_AssociatedStroke != null)
			{
				stroke.ExtendedProperties.Add(InkDefines.STROKE_MODIFIED_PATH, m_AnimationStroke.m_AssociatedStroke.Id);
			}
			m_AnimationModifiedStroke.Add(strokeGameObject);
			m_AnimationStroke.m_AssociatedStroke.ExtendedProperties.Add(InkDefines.STROKE_MODIFIED_PATH_LINK_TO_MODIFIED, stroke.Id);
			a_Ink.m_InkRenderer.AddStroke(stroke, strokeGameObject);
			if (a_Show)
			{
				strokeGameObject.Show();
			}
			else
			{
				strokeGameObject.Hide();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Splits the path's own ink points, not its space points, into dashes of InkUtils.DASH_LENGTH
	/// separated by InkUtils.DASH_SPACE. The dashes are then linked and registered the same way as
	/// in GenerateDoubleLine: each points to the next in a ring, the last dash is the reference,
	/// and the dash table entry is keyed by that last dash.
	/// </summary>
	public bool GenerateDashedStroke(InkOverlay a_Ink, bool a_Show)
	{
		List<Stroke> list = InkUtils.CreateDashedStroke(m_AnimationStroke.m_AssociatedStroke.GetPoints(), a_Ink.Ink, m_AnimationStroke.m_AssociatedStroke.DrawingAttributes, InkUtils.DASH_LENGTH, InkUtils.DASH_SPACE);
		if (list.Count > 0)
		{
			StrokeGameObject strokeGameObject = null;
			Stroke stroke = null;
			for (int i = 0; i < list.Count; i++)
			{
				stroke = list[i];
				stroke.ExtendedProperties.Add(InkDefines.STROKE_DASHED_LINKEDLIST, list[(i + 1) % list.Count].Id);
				stroke.ExtendedProperties.Add(InkDefines.STROKE_DASHED_LINKTOREFERENCE, list[list.Count - 1].Id);
				if (m_AnimationStroke != null && m_AnimationStroke.m_AssociatedStroke != null)
				{
					stroke.ExtendedProperties.Add(InkDefines.STROKE_MODIFIED_PATH, m_AnimationStroke.m_AssociatedStroke.Id);
				}
				strokeGameObject = new StrokeGameObject(stroke, a_Ink);
				m_AnimationModifiedStroke.Add(strokeGameObject);
				a_Ink.m_InkRenderer.AddStroke(stroke, strokeGameObject);
				if (a_Show)
				{
					strokeGameObject.Show();
				}
				else
				{
					strokeGameObject.Hide();
				}
			}
			if (stroke != null && list != null)
			{
				m_AnimationStroke.m_AssociatedStroke.ExtendedProperties.Add(InkDefines.STROKE_MODIFIED_PATH_LINK_TO_MODIFIED, stroke.Id);
				stroke.ExtendedProperties.Add(InkDefines.STROKE_DASHED_REFERENCE, 1);
				if (BoardManager.m_CurrentBoardView.m_DashStrokesHastable.ContainsKey(stroke.Id))
				{
					BoardManager.m_CurrentBoardView.m_DashStrokesHastable.Remove(stroke.Id);
				}
				BoardManager.m_CurrentBoardView.m_DashStrokesHastable.Add(stroke.Id, list);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Deletes the previous end symbol from the overlay before storing the new one; passing null
	/// just clears it.
	/// </summary>
	private void SetEndSymbolStroke(StrokeGameObject a_Stroke)
	{
		if (m_AnimationStrokeEndSymbol != null)
		{
			AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.DeleteStroke(m_AnimationStrokeEndSymbol);
		}
		m_AnimationStrokeEndSymbol = a_Stroke;
	}

	/// <summary>
	/// Applies a transparency of 0 to 255 to the path and its end symbol, where the material alpha
	/// becomes (255 - t) / 255: 0 gives 1, 128 gives about 0.5, and 255 hides everything. Nothing
	/// happens without a path stroke that has drawing attributes; without an end symbol, only the
	/// path's drawing attributes change.
	/// </summary>
	public void UpdateAssociatedStrokeTransparency(byte aNewTransparency)
	{
		if (AssociatedStroke == null || AssociatedStroke.m_AssociatedStroke == null || AssociatedStroke.m_AssociatedStroke.DrawingAttributes == null)
		{
			return;
		}
		AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Transparency = aNewTransparency;
		if (AssociatedStrokeEndSymbol == null || AssociatedStrokeEndSymbol.m_AssociatedStroke == null || AssociatedStrokeEndSymbol.m_AssociatedStroke.DrawingAttributes == null)
		{
			return;
		}
		AssociatedStrokeEndSymbol.m_AssociatedStroke.DrawingAttributes.Transparency = aNewTransparency;
		// At full transparency everything is hidden and the method returns before
		// UpdateStrokesShadow, which would show the strokes again.
		if (aNewTransparency == 255)
		{
			AssociatedStroke.Hide();
			AssociatedStrokeEndSymbol.Hide();
			foreach (StrokeGameObject item in m_AnimationModifiedStroke)
			{
				item.Hide();
			}
			return;
		}
		// With styled copies, each copy takes the path's drawing colour with the new alpha and the
		// plain path stays hidden; the end symbol gets the same colour.
		if (m_AnimationModifiedStroke != null && m_AnimationModifiedStroke.Count > 0)
		{
			foreach (StrokeGameObject modifiedStroke in m_AnimationModifiedStroke)
			{
				modifiedStroke.Show();
				if (!(modifiedStroke.m_InkGameObject != null))
				{
					continue;
				}
				Renderer modifiedRenderer = modifiedStroke.m_InkGameObject.GetComponent<Renderer>();
				if (modifiedRenderer != null)
				{
					modifiedRenderer.materials[0].color = new Color(AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Color.r, AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Color.g, AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Color.b, (float)(255 - aNewTransparency) / 255f);
					modifiedRenderer.materials[0].SetColor("_Color", modifiedRenderer.materials[0].color);
				}
			}
			AssociatedStroke.Hide();
			AssociatedStrokeEndSymbol.Show();
			if (AssociatedStrokeEndSymbol.m_InkGameObject != null)
			{
				Renderer endSymbolRenderer = AssociatedStrokeEndSymbol.m_InkGameObject.GetComponent<Renderer>();
				if (endSymbolRenderer != null)
				{
					endSymbolRenderer.materials[0].color = new Color(AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Color.r, AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Color.g, AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Color.b, (float)(255 - aNewTransparency) / 255f);
					endSymbolRenderer.materials[0].SetColor("_Color", endSymbolRenderer.materials[0].color);
				}
			}
		}
		else
		{
			// Without copies, the plain path keeps its material's RGB and only the alpha changes;
			// the end symbol then copies that exact colour.
			AssociatedStroke.Show();
			if (AssociatedStroke.m_InkGameObject != null)
			{
				Renderer strokeRenderer = AssociatedStroke.m_InkGameObject.GetComponent<Renderer>();
				if (strokeRenderer != null)
				{
					strokeRenderer.materials[0].color = new Color(strokeRenderer.materials[0].color.r, strokeRenderer.materials[0].color.g, strokeRenderer.materials[0].color.b, (float)(255 - aNewTransparency) / 255f);
					strokeRenderer.materials[0].SetColor("_Color", strokeRenderer.materials[0].color);
					AssociatedStrokeEndSymbol.Show();
					if (AssociatedStrokeEndSymbol.m_InkGameObject != null)
					{
						Renderer endSymbolRenderer = AssociatedStrokeEndSymbol.m_InkGameObject.GetComponent<Renderer>();
						endSymbolRenderer.materials[0].color = strokeRenderer.materials[0].color;
						endSymbolRenderer.materials[0].SetColor("_Color", strokeRenderer.materials[0].color);
					}
				}
			}
		}
		// Reapplies visibility and the flying shadow so they match the current state.
		UpdateStrokesShadow();
	}

	/// <summary>
	/// Sums straight segment lengths over x and y only, ignoring z, and records the running total
	/// at each point in m_AccLength. Example: points (0,0), (3,4), (3,10) give m_AccLength = [0, 5,
	/// 11] and a return value of 11.
	/// </summary>
	private float CalculateStrokeLenght(StrokeGameObject s)
	{
		float totalLength = 0f;
		float segmentLength;
		Vector3[] spacePoints = s.m_SpacePoints;
		m_AccLength = new float[spacePoints.Length];
		m_AccLength[0] = 0f;
		for (int i = 1; i < spacePoints.Length; i++)
		{
			segmentLength = (float)Math.Sqrt(Math.Pow(spacePoints[i].x - spacePoints[i - 1].x, 2.0) + Math.Pow(spacePoints[i].y - spacePoints[i - 1].y, 2.0));
			totalLength += segmentLength;
			m_AccLength[i] = totalLength;
		}
		return totalLength;
	}

	/// <summary>
	/// Shows whichever form is active (the styled copies if any exist, otherwise the plain path)
	/// along with the end symbol, and sets each one's shadow from m_IsFlying. The end symbol is
	/// used without a null check in both branches, so it must be assigned whenever a path or copies
	/// are present.
	/// </summary>
	public void UpdateStrokesShadow()
	{
		if (m_AnimationModifiedStroke.Count > 0)
		{
			foreach (StrokeGameObject item in m_AnimationModifiedStroke)
			{
				item.Show();
				item.SetShadow(m_IsFlying);
			}
			AssociatedStroke.Hide();
			AssociatedStrokeEndSymbol.SetShadow(m_IsFlying);
		}
		else if (AssociatedStroke != null)
		{
			AssociatedStroke.Show();
			AssociatedStroke.SetShadow(m_IsFlying);
			AssociatedStrokeEndSymbol.Show();
			AssociatedStrokeEndSymbol.SetShadow(m_IsFlying);
		}
	}
}
