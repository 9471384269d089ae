/*
 * Two-sided image toggle. While the pointer is down, overrideSprite shows the pressed sprite for
 * the current side, and releasing clears the override. A click flips the side, sets that side's
 * normal sprite and raises OnStateChanged with true meaning right. While locked, all pointer
 * events are ignored, but SetState still switches side, without raising the event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageToggle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	public Sprite rightSpriteNormal;
	public Sprite rightSpritePressed;
	public Sprite leftSpriteNormal;
	public Sprite leftSpritePressed;
	bool isRight = true;
	public bool locked;

	public event System.Action<bool> OnStateChanged;

	Image _image;
	/// <summary>
	/// Looks up the Image on first use and caches it, so it works even before Awake of other
	/// components.
	/// </summary>
	Image image
	{
		get
		{
			if(_image == null)
			{
				_image = GetComponent<Image>();
			}
			return _image;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(locked)
			return;

		image.overrideSprite = isRight ? rightSpritePressed : leftSpritePressed;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if(locked)
			return;

		image.overrideSprite = null;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if(locked)
			return;

		isRight = !isRight;
		image.sprite = isRight ? rightSpriteNormal : leftSpriteNormal;
		if(OnStateChanged != null)
			OnStateChanged(isRight);
	}

	public void SetState(bool right)
	{
		isRight = right;
		image.sprite = isRight ? rightSpriteNormal : leftSpriteNormal;
	}

	public bool IsRight()
	{
		return isRight;
	}
}
