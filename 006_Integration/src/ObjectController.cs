using UnityEngine;

/// <summary>
/// Controls the behavior of objects in the soccket game.
/// </summary>
public class ObjectController
{
	/// <summary>
	/// Handles the mouse down event for an object.
	/// </summary>
	/// <param name="a_ObjectGameObject">The game object associated with the object.</param>
	/// <param name="X">The X-coordinate of the mouse position.</param>
	/// <param name="Y">The Y-coordinate of the mouse position.</param>
	/// <param name="Z">The Z-coordinate of the mouse position.</param>
	public static void MouseDown(GameObject a_ObjectGameObject, float X, float Y, float Z)
	{
		// Only the fast, color and text modes start a drag here; in any other board state a press
		// on an object does nothing.
		if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE1 ||
			BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE2 ||
			BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.COLOR_MODE)
		{
			BoardManager.DragObject(a_ObjectGameObject, X, Y, Z);
		}
		else if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.TEXT_MODE)
		{
			// Text mode is left for move mode first, and the edit tab toggles are refreshed so the
			// menu matches the new mode before the drag begins.
			BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
			UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();
			BoardManager.DragObject(a_ObjectGameObject, X, Y, Z);
		}
	}

	/// <summary>
	/// Handles the mouse up event for an object.
	/// </summary>
	/// <param name="X">The X-coordinate of the mouse position.</param>
	/// <param name="Y">The Y-coordinate of the mouse position.</param>
	/// <param name="Z">The Z-coordinate of the mouse position.</param>
	/// <param name="a_Position">The position of the mouse.</param>
	public static void MouseUp(float X, float Y, float Z, Vector3 a_Position)
	{
		bool isInField = false;
		// The bits in this mask are inverted, so the raycast hits every layer except the ones set
		// in 3328.
		int layerMask = 3328;
		layerMask = ~layerMask;

		Ray ray = Camera.main.ScreenPointToRay(a_Position);
		// A piece dragged from the UI has no board collider yet, so the drop point is tested with
		// a ray that must hit something tagged FieldView.
		if (BoardManager.m_DraggingObjectOnUI)
		{
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.collider.tag.Contains("FieldView"))
			{
				isInField = true;
			}
		}
		else
		{
			Collider fieldCollider = BoardManager.Field2DCollider;
			Collider objectCollider = BoardManager.m_DraggingObject.GetComponent<Collider>();
			// Overlap test on x and y only: each axis counts if either edge of the object lies
			// inside the field or the object spans the whole field. Any partial overlap therefore
			// counts as in the field.
			isInField = ((objectCollider.bounds.min.x >= fieldCollider.bounds.min.x && objectCollider.bounds.min.x <= fieldCollider.bounds.max.x) ||
						(objectCollider.bounds.max.x >= fieldCollider.bounds.min.x && objectCollider.bounds.max.x <= fieldCollider.bounds.max.x) ||
						(objectCollider.bounds.min.x < fieldCollider.bounds.min.x && objectCollider.bounds.max.x > fieldCollider.bounds.max.x)) &&
						((objectCollider.bounds.min.y >= fieldCollider.bounds.min.y && objectCollider.bounds.min.y <= fieldCollider.bounds.max.y) ||
						(objectCollider.bounds.max.y >= fieldCollider.bounds.min.y && objectCollider.bounds.max.y <= fieldCollider.bounds.max.y) ||
						(objectCollider.bounds.min.y < fieldCollider.bounds.min.y && objectCollider.bounds.max.y > fieldCollider.bounds.max.y));
		}
		// The drop is always reported, and isInField stays false when the UI ray misses.
		BoardManager.DropPlayer(X, Y, isInField);
	}
}
