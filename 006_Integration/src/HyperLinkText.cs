/*
 * Tints the attached Text with pressedColor while the pointer is down and restores the color
 * captured in Start on release. On click it opens url through UIUtils.ShowWebPage, or opens the
 * displayed text itself when url is null or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HyperLinkText : MonoBehaviour, IPointerUpHandler, IPointerClickHandler, IPointerDownHandler
{
	Text text;

	Color textColor;

	public Color pressedColor;
	
	void Awake()
	{
		text = GetComponent<Text>();
	}

	void Start()
	{
		textColor = text.color;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		text.color = pressedColor;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		text.color = textColor;
	}
	
	public string url;

	public void OnPointerClick(PointerEventData eventData)
	{
		if(string.IsNullOrEmpty(url))
		{
			UIUtils.ShowWebPage(text.text);
		}
		else
		{
			UIUtils.ShowWebPage(url);
		}
	}
}
