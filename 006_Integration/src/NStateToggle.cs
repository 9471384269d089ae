/*
 * Cycles a checkmark Image through numberOfStates states, one step per click, and reports each new
 * state to a callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NStateToggle : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	public delegate void ToggleChangedCallback(int state);

	//state management
	private ToggleChangedCallback callback;
	/// <summary>
	/// emptyOnState is the state in which the checkmark is hidden.
	/// </summary>
	public int numberOfStates = 3;
	public int currentState = 0;
	public int emptyOnState = 2;

	//state representation
	public Image checkmark;
	public Sprite[] stateSprites;

	//cycle to the nxt state
	private void NextState()
	{
		SetState(currentState + 1);
	}

	//manual state set
	public void SetState(int state)
	{
		// Wraps with modulo, e.g. numberOfStates 3 and state 3 give 0; sprite 0 is used when
		// stateSprites has no entry for the state.
		currentState = state % numberOfStates;
		int spriteIndex = currentState < stateSprites.Length ? currentState : 0; 
		checkmark.sprite = stateSprites[spriteIndex]; 
		checkmark.enabled = (emptyOnState != currentState);
		if(callback != null)
			callback(currentState);
	}

	/// <summary>
	/// Holds one callback; a new call replaces the previous one.
	/// </summary>
	public void SetCallback(ToggleChangedCallback callbackMethod)
	{
		callback = callbackMethod;
	}

	/// <summary>
	/// Empty and virtual, so subclasses can add press handling.
	/// </summary>
	public virtual void OnPointerDown(PointerEventData eventData)
	{
		
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{

	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		NextState();
	}
}
