using TaldeLin.Prancheta.TPInk;
using UnityEngine;

public class StrokeMapToGameObject : MonoBehaviour
{
	// Represents the original stroke associated with the ink
	// Serialized is used to edit the value in the editor
	[SerializeField]
    public StrokeGameObject m_StrokeGameObject;

	public float gizmoSize = 0.05f;

	/// <summary>
	/// Also reparents this object under StrokesParent.instance, which must already exist.
	/// </summary>
	public void SetStrokeGameObject(StrokeGameObject a_StrokeGameObject)
	{
		m_StrokeGameObject = a_StrokeGameObject;

        StrokesParent.AddStroke(transform);
	}
}
