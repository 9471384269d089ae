/*
 * Lets a preview tile inside a ScrollRect share drags between scrolling the list and dragging the
 * player onto the field, and opens the player details pop-up on a long left press or a right
 * click. currentState records which path a drag took. Mostly horizontal moves forward the begin
 * and drag events to the parent ScrollRect. Steeper moves end the scroll and start a field drag
 * through ObjectController, and OnPointerUp resets the state to None. Update times the left press
 * and OnBeginDrag stops that timer. A release within 10 pixels of the press starts the same
 * ObjectController press as a drag.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerPreviewScrollItem : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IDragHandler, IScrollHandler, IPointerDownHandler, IPointerUpHandler
{
	public enum DragState
	{
		None,
		Scrolling,
		PlacingOnField,
		LongPressing
	}

	public DragState currentState;

	/// <summary>
	/// Compared with |dy/dx| of each drag event. Below 0.25 (about 14 degrees from horizontal) the
	/// drag scrolls; above it, the drag places the player on the field.
	/// </summary>
	public float scrollAngleFactor = 0.25f;

	private Vector2 pointerDownPosition;

	private GameObject parentScrollRect;

	private GameObject playerGameObject;

	private RectTransform rectTransform;

	/// <summary>
	/// In seconds of held left press, accumulated from Time.deltaTime.
	/// </summary>
	private const float LONG_PRESS_THRESHOLD = 0.5f;

	private float timeCounter;

	private bool isCountingLongPress;

	private bool executedLongPress;

	private void Start()
	{
		// Start needs a ScrollRect and a PlayerPreviewItem among the parents, and that item's view
		// must already be set.
		parentScrollRect = GetComponentInParent<ScrollRect>().gameObject;
		// Cached once here for taps. The drag and long-press paths look the view up again on each
		// use.
		playerGameObject = base.gameObject.GetComponentInParent<PlayerPreviewItem>().associatedObjectView.m_AssociatedGameObject;
		rectTransform = base.gameObject.GetComponent<RectTransform>();
	}

	private void Update()
	{
		if (isCountingLongPress)
		{
			timeCounter += Time.deltaTime;
			// Fires once, and the flag set here stops the release from also counting as a tap.
			if (timeCounter > LONG_PRESS_THRESHOLD)
			{
				isCountingLongPress = false;
				executedLongPress = true;
				PlayerView playerView = (PlayerView)base.gameObject.GetComponentInParent<PlayerPreviewItem>().associatedObjectView;
				PopUpController.Instance.OpenPlayerDetailsPopUp(playerView, rectTransform.parent.position);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		pointerDownPosition = eventData.position;
		// Stops any scroll inertia, so touching a moving list halts it.
		parentScrollRect.GetComponent<ScrollRect>().StopMovement();

		if (eventData.button == PointerEventData.InputButton.Left)
		{
			isCountingLongPress = true;
			executedLongPress = false;
			timeCounter = 0f;
		}
		else if (eventData.button == PointerEventData.InputButton.Right)
		{
			PlayerView playerView = (PlayerView)base.gameObject.GetComponentInParent<PlayerPreviewItem>().associatedObjectView;
			PopUpController.Instance.OpenPlayerDetailsPopUp(playerView, rectTransform.parent.position);
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right)
		{
			return;
		}

		if (!executedLongPress)
		{
			// A squared distance below 100 means the pointer moved less than 10 pixels, which
			// counts as a tap.
			float dist = (eventData.position - pointerDownPosition).sqrMagnitude;
			if (dist < 100f)
			{
				Camera uiCamera = UIUtils.uiCamera;
				float z = -27f;

				ToolbarController.Instance.CloseToolbars();

				Vector3 worldPoint = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z - uiCamera.transform.position.z));
				ObjectController.MouseDown(playerGameObject, worldPoint.x, worldPoint.y, z);
			}
			// A scroll started by this tile is ended on the parent, so the ScrollRect receives a
			// matching end drag.
			if(currentState == DragState.Scrolling)
			{ 
				ExecuteEvents.Execute(parentScrollRect, eventData, ExecuteEvents.endDragHandler);
			}
		}

		isCountingLongPress = false;
		executedLongPress = false;
		currentState = PlayerPreviewScrollItem.DragState.None;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right)
		{
			return;
		}

		// When delta.x is 0 the ratio becomes infinite and counts as steep. When both deltas are 0
		// the ratio is NaN, both comparisons are false, and the event does nothing.
		float angleFactor = Mathf.Abs(eventData.delta.y / eventData.delta.x);

		// Once a drag is PlacingOnField it no longer scrolls. A drag already Scrolling cannot
		// switch to placing, because the second branch excludes it.
		if (angleFactor < scrollAngleFactor  && (currentState != PlayerPreviewScrollItem.DragState.PlacingOnField))
		{
			if (currentState == DragState.None)
			{
				currentState = PlayerPreviewScrollItem.DragState.Scrolling;
				ExecuteEvents.Execute(parentScrollRect, eventData, ExecuteEvents.beginDragHandler);
            }
            ExecuteEvents.Execute(parentScrollRect, eventData, ExecuteEvents.dragHandler);
        }
		else if (angleFactor > scrollAngleFactor && (currentState != PlayerPreviewScrollItem.DragState.Scrolling && currentState != PlayerPreviewScrollItem.DragState.PlacingOnField))
		{
			currentState = DragState.PlacingOnField;
			// Ends any parent drag, then presses the player's game object at the pointer's world
			// point on the plane z = -27, as a tap does.
			ExecuteEvents.Execute(parentScrollRect, eventData, ExecuteEvents.endDragHandler);


			Camera uiCamera = UIUtils.uiCamera;
			float z = -27f;
			Vector3 worldPoint = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z - uiCamera.transform.position.z));
			ToolbarController.Instance.CloseToolbars();
			ObjectController.MouseDown(base.gameObject.GetComponentInParent<PlayerPreviewItem>().associatedObjectView.m_AssociatedGameObject, worldPoint.x, worldPoint.y, z);
		}
	}

	public void OnScroll(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right)
		{
			return;
		}

		ExecuteEvents.Execute(parentScrollRect, eventData, ExecuteEvents.scrollHandler);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right)
		{
			return;
		}

		// Stopping the timer here keeps a long press from opening the pop-up in the middle of a
		// drag.
		isCountingLongPress = false;
    }

	public void OnEndDrag(PointerEventData eventData)
	{
		if (eventData.button == PointerEventData.InputButton.Right)
		{
			return;
		}
	}
}
