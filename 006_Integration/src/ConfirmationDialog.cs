/*
 * Modal message with one of four button sets, whose answer goes to a single stored callback.
 * StartDialog hides every button group, shows the group for the chosen type, sets the text and
 * replaces any earlier callback. Each button handler closes the dialog through
 * DialogController.Instance and then calls the callback with its result.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmationDialog : DefaultDialogController {
	
	public enum DialogResult {
		yes,
		no,
		cancel,
		ok,
		/// <summary>
		/// Yes and Ok share the value of yes. The lowercase ok is a separate value, and it is the
		/// one OkButtonClicked reports.
		/// </summary>
		Yes = yes,
		// The yes/no dialogs' callbacks that test Ok wait for the confirming answer.
		Ok = yes
	};

	public enum DialogType {
		yesNo,
		cancel,
		ok,
        progress
    };
	
	public GameObject yesNoButtons, cancelButtons, okButton, progressButton;

	public Text dialogText;

	public delegate void ConfirmationDialogCallback(DialogResult result);

	private ConfirmationDialogCallback dialogCallback;

	public void StartDialog(DialogType dialogType, string text, ConfirmationDialogCallback callback = null) {
		yesNoButtons.SetActive (false);
		cancelButtons.SetActive (false);
		okButton.SetActive (false);
        progressButton.SetActive(false);

		switch (dialogType) {
		case DialogType.yesNo:
			yesNoButtons.SetActive (true);
			break;
        case DialogType.progress:
            progressButton.SetActive(true);
            break;
        case DialogType.cancel:
			cancelButtons.SetActive (true);
			break;
		case DialogType.ok:
			okButton.SetActive (true);
			break;
		}

		dialogText.text = text;

		dialogCallback = callback;
	}

	/// <summary>
	/// Changes only the message and leaves the buttons and callback alone, so the text can change
	/// while the dialog stays open.
	/// </summary>
	public void UpdateText(string text) {
		dialogText.text = text;
	}

	private void EndDialog(DialogResult result) {
        DialogController.Instance.CloseConfirmationDialog();

        if (dialogCallback != null) {
			dialogCallback (result);
		}
	}

	public void YesButtonClicked() {
		EndDialog (DialogResult.yes);
	}

	public void NoButtonClicked() {
		EndDialog (DialogResult.no);
	}

	public override void CancelButtonClicked() {
		EndDialog (DialogResult.cancel);
	}

	public override void OkButtonClicked() {
		EndDialog (DialogResult.ok);
	}
}
