/*
 * A text-entry dialog: StartDialog fills the field and stores the callback, then OK or Cancel
 * reports back and closes it. Initialize must run first so the field is found.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NotesInputDialog : DefaultDialogController{

	public delegate void InputCallback(string inputString, bool hasChanged);
	private InputCallback inputCallback = null;

	private InputField inputField;

	private string initialText;

	public void Initialize(){
		inputField = GetComponentInChildren<InputField>(true);
	}

	public void StartDialog(string startingText, InputCallback callback){
		initialText = startingText;

		inputField.text = initialText;
		inputCallback = callback;
		inputField.Select();
	}
	
	void EndDialog(){
		DialogController.Instance.CloseNotesInputDialog();
	}
	
	public override void OkButtonClicked(){
		if(inputCallback != null){
			// Passes the edited text and whether it differs from the starting text, using an
			// ordinal, case-sensitive comparison.
			inputCallback(inputField.text, !inputField.text.Equals(initialText));
		}
		EndDialog();
	}
	
	public override void CancelButtonClicked(){
		if(inputCallback != null){
			inputCallback(initialText, false);
		}
		EndDialog();
	}
	
}
