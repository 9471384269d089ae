/*
 * While the pointer is over this arrow, it calls parentScrollRect.Scroll each frame with that
 * frame's delta time and the arrow's direction, so scrolling continues until the pointer leaves.
 * SetImageActive switches the image's raycast target on or off, and this also decides whether the
 * hover events that drive scrolling can reach the arrow at all.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableScrollArrow : MonoBehaviour, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler {
	public enum Direction {left, right, up, down}
	public Direction direction;

	public DraggableScrollRect parentScrollRect;
	
	private bool isPointerOver;
	private Image image;

	// Update is called once per frame
	void Update () {
		if (isPointerOver) {
			parentScrollRect.Scroll (Time.deltaTime, direction);
		}
	}

	#region IPointerEnterHandler implementation
	
	public void OnPointerEnter (PointerEventData eventData) {
		isPointerOver = true;
	}
	
	#endregion
	
	#region IPointerExitHandler implementation
	
	public void OnPointerExit (PointerEventData eventData) {
		isPointerOver = false;
	}

	#endregion

	public void SetImageActive(bool active) {
		if (image == null) {
			image = GetComponent<Image>();
		}
		image.raycastTarget = active;
	}
}
