/*
 * Awake caches the InputField, snapshots its text and selection, and hooks onEndEdit to LogString,
 * which trims the text when its last character, as a string, equals Environment.NewLine. The other
 * methods reimplement editing keys by reading Input directly: a Command+V paste repair that
 * compares against the previous snapshot, forward Delete, and caret movement and Shift selection
 * for arrows, Alt, Home and End. previousText, selection and the paste bounds carry state from one
 * FixPasting call to the next, and anchorPosition and bugOffset carry state between UpdateCaret
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldFixer : MonoBehaviour
{

	InputField inputField;
	/// <summary>
	/// Text as of the last snapshot, used to measure how much a paste changed the length.
	/// </summary>
	string previousText;
	/// <summary>
	/// Selection length at the last snapshot; Awake stores focus minus anchor, which can be
	/// negative, while FixPasting stores the absolute difference.
	/// </summary>
	int selection = 0;

	/// <summary>
	/// Lower and upper selection bounds at the last snapshot, whichever end the selection was
	/// dragged from.
	/// </summary>
	int pasteSelectionStart;
	int pasteSelectionEnd;

	//bug resolving vars
	bool selectRight; //previous selection of shift left/ right
	int bugOffset = 0; //makes sure we dont get the bug position twice
	/// <summary>
	/// Fixed end of a Shift selection, captured when Shift goes down.
	/// </summary>
	int anchorPosition;

	// Use this for initialization
	void Awake()
	{
		inputField = GetComponent<InputField>();
		selection = inputField.selectionFocusPosition - inputField.selectionAnchorPosition;

		pasteSelectionStart = inputField.selectionAnchorPosition;
		pasteSelectionEnd = inputField.selectionFocusPosition;
		previousText = inputField.text;

		inputField.onEndEdit.AddListener((a) => {
			LogString();
		});
	}

	public void LogString()
	{
		if(!string.IsNullOrEmpty(inputField.text))
		{
			if(inputField.text[inputField.text.Length - 1].ToString() == (System.Environment.NewLine))
			{
				inputField.text = inputField.text.Trim();
			}
		}
	}

	void Update()
	{
	}

	void FixPasting()
	{
		if(Input.GetKey(KeyCode.LeftApple) || Input.GetKey(KeyCode.RightApple))
		{
			if(Input.GetKeyDown(KeyCode.V))
			{
				// Trace: previousText "abcd" with "bc" selected (selection 2, bounds 1 and 3) and
				// a current text of length 6 give 2 + 2 = 4, halved to 2; the else branch then
				// builds "a" + text.Substring(1, 2) + "d" and puts the caret at 3.
				int selectedLength = inputField.text.Length - previousText.Length;
				selectedLength += selection;

				//replace
				if(pasteSelectionEnd == previousText.Length)
				{
					inputField.text = inputField.text.Substring(0, inputField.text.Length - (selectedLength / 2));
				}
				else
				{
					string left = previousText.Substring(0, pasteSelectionStart);
					string middle = inputField.text.Substring(pasteSelectionStart, selectedLength / 2);
					string right = previousText.Substring(pasteSelectionEnd);
					inputField.text = left + middle + right;
					inputField.caretPosition = left.Length + middle.Length;
				}
			}
		}

		// The snapshot is retaken after any repair, so the next call compares against the repaired
		// text.
		if(inputField.selectionAnchorPosition >= inputField.selectionFocusPosition)
		{
			selection = inputField.selectionAnchorPosition - inputField.selectionFocusPosition;
			pasteSelectionStart = inputField.selectionFocusPosition;
			pasteSelectionEnd = inputField.selectionAnchorPosition;
		}
		else
		{
			selection = inputField.selectionFocusPosition - inputField.selectionAnchorPosition;
			pasteSelectionStart = inputField.selectionAnchorPosition;
			pasteSelectionEnd = inputField.selectionFocusPosition;
		}

		previousText = inputField.text;
	}

	void ProcessDelete()
	{
		if(Input.GetKeyDown(KeyCode.Delete))
		{
			string left, right;
			// With a selection the span between the lower and upper bound is removed and the caret
			// moves to the lower bound; without one the character after the caret is removed, and
			// nothing happens at the end of the text.
			if(inputField.selectionFocusPosition != inputField.selectionAnchorPosition)
			{
				//get selection start and end
				int start = inputField.selectionAnchorPosition;
				int end = inputField.selectionFocusPosition;
				if(inputField.selectionFocusPosition < inputField.selectionAnchorPosition)
				{
					start = inputField.selectionFocusPosition;
					end = inputField.selectionAnchorPosition;
				}

				left = inputField.text.Substring(0, start);
				right = inputField.text.Substring(end);
				inputField.caretPosition = start;
			}
			//normal
			else
			{
				if(inputField.caretPosition == inputField.text.Length)
				{
					return;
				}
				left = inputField.text.Substring(0, inputField.caretPosition);
				right = inputField.text.Substring(inputField.caretPosition + 1);
			}

			inputField.text = left + right;
			// Collapses any selection onto the caret, which in the no-selection branch keeps its
			// index.
			inputField.selectionAnchorPosition = inputField.caretPosition;
			inputField.selectionFocusPosition = inputField.caretPosition;
		}
	}

	void UpdateCaret()
	{
		if(!Input.anyKeyDown)
			return;

		// Plain arrows move focus by one plus bugOffset, Alt+arrows jump to word boundaries, and
		// Up/Down use the line lookups below.
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			if(GetAlt())
			{
				inputField.selectionFocusPosition = GetStartOfWord(inputField.selectionFocusPosition);
			}
			else
			{
				inputField.selectionFocusPosition = inputField.selectionFocusPosition - 1 + bugOffset;
			}
		}
		else if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			if(GetAlt())
			{
				inputField.selectionFocusPosition = GetEndOfWord(inputField.selectionFocusPosition);
			}
			else
			{
				inputField.selectionFocusPosition = inputField.selectionFocusPosition + 1 + bugOffset;
			}
		}
		else if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			inputField.selectionFocusPosition = GetPositionAbove(inputField.selectionFocusPosition);
		}
		else if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			inputField.selectionFocusPosition = GetPositionBelow(inputField.selectionFocusPosition);
		}

		// bugOffset changes only after the moves above, so it applies from the next arrow press;
		// while Command is held, any other key pressed without Shift or Alt resets it to 0.
		if(GetCommand())
		{
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				//resolve bug!
				bugOffset = 1;
			}
			else if(Input.GetKeyDown(KeyCode.RightArrow))
			{
				bugOffset = -1;
			}
			else if(Input.anyKeyDown && !GetShift() && !GetAlt())
			{
				bugOffset = 0;
			}
		}

		if(Input.GetKeyDown(KeyCode.Home))
		{
			inputField.MoveTextStart(false);
		}
		else if(Input.GetKeyDown(KeyCode.End))
		{
			inputField.MoveTextEnd(false);
		}

		if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift))
		{
			anchorPosition = inputField.selectionFocusPosition;
		}
		// With Shift and an arrow held, the anchor is put back after the focus moved, so the
		// selection extends; without Shift the anchor follows the focus and the selection
		// collapses.
		if(GetShift() && GetArrow())
		{
			inputField.selectionAnchorPosition = anchorPosition;
		}
		if(!GetShift())
		{
			anchorPosition = inputField.selectionFocusPosition;
			inputField.selectionAnchorPosition = anchorPosition;
		}

		if(Input.GetKeyDown(KeyCode.LeftControl))
		{
			Debug.Log("bug offset: " + bugOffset);
		}
	}

	bool GetShift()
	{
		return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
	}

	bool GetAlt()
	{
		return Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
	}

	bool GetCommand()
	{
		return Input.GetKey(KeyCode.LeftApple) || Input.GetKey(KeyCode.RightApple);
	}

	bool GetArrow()
	{
		return Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow);
	}

	/// <summary>
	/// Returns the index of the first space, newline or tab after index, or the text length; in "ab
	/// cd" index 0 gives 2.
	/// </summary>
	int GetEndOfWord(int index)
	{
		for(int i = index + 1; i < inputField.text.Length; i++)
		{
			if(EqualsSpacialChar(inputField.text[i]))
			{
				return i;
			}
		}
		return inputField.text.Length;
	}

	/// <summary>
	/// Scans back to index 1 only, so index 0 is never checked, and returns 0 when nothing matches;
	/// in "ab cd" index 5 gives 2.
	/// </summary>
	int GetStartOfWord(int index)
	{
		for(int i = index - 1; i > 0; i--)
		{
			if(EqualsSpacialChar(inputField.text[i]))
			{
				return i;
			}
		}
		return 0;
	}

	bool EqualsSpacialChar(char input)
	{
		return input.Equals(' ') || input.Equals('\n') || input.Equals('\t');
	}

	/// <summary>
	/// higherOffset is the nearest newline before pos and lowerOffset the one before that. Trace
	/// with "abc\ndef\nghi", pos 9: 7 and 3, 9-7=2 &lt; 4, so it returns 3+2=5, the same column one
	/// line up. If the line above is shorter, it returns the newline ending that line.
	/// </summary>
	int GetPositionAbove(int pos)
	{
		int higherOffset = -1;
		int lowerOffset = -1;

		for(int i = pos - 1; i > 0; i--)
		{
			if(inputField.text[i].Equals('\n'))
			{
				if(higherOffset == -1)
				{
					higherOffset = i;
				}
				else
				{
					lowerOffset = i;
					break;
				}
			}
		}

		if(pos - higherOffset < higherOffset - lowerOffset)
		{
			return lowerOffset + (pos - higherOffset);
		}
		else
		{
			return higherOffset;
		}
	}

	/// <summary>
	/// lowerOffset is the first newline at or after pos, higherOffset the next one or the text
	/// length, and higherHigherOffset the newline before pos. Trace with "abc\ndef\nghi", pos 5: 7,
	/// 11 and 3; diff 2 &lt; 4, so it returns 9, same column. With no newline after pos it returns
	/// the text length.
	/// </summary>
	int GetPositionBelow(int pos)
	{
		int lowerOffset = -1;
		int higherOffset = inputField.text.Length;

		for(int i = pos; i < inputField.text.Length; i++)
		{
			if(inputField.text[i].Equals('\n'))
			{
				if(lowerOffset == -1)
				{
					lowerOffset = i;
				}
				else
				{
					higherOffset = i;
					break;
				}
			}
		}

		int higherHigherOffset = -1;
		for(int i = pos - 1; i > 0; i--)
		{
			if(inputField.text[i].Equals('\n'))
			{
				higherHigherOffset = i;
				break;
			}
		}

		if(lowerOffset == -1)
		{
			return higherOffset;
		}

		int diff = pos - higherHigherOffset;
		int diff2 = higherOffset - lowerOffset;
		if(diff < diff2)
		{
			return lowerOffset + diff;
		}
		else
		{
			return higherOffset;
		}
	}
}
