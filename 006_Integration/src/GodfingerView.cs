/*
 * A serializable record that ties one player GUID to a visibility flag, a color defaulting to
 * white at alpha 0.15, and start and end indexes defaulting to 0 and -1.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GodfingerView
{
	public Guid playerGuid;
	public bool isVisible;
		
	public static readonly Color DEFAULT_COLOR = new Color(1, 1, 1, DEFAULT_ALPHA);
	public const float DEFAULT_ALPHA = 0.15f;
	
	public int startIndex = 0;
	public Color color = GodfingerView.DEFAULT_COLOR;
	public int endIndex = -1;
}
