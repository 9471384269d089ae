/*
 * Asks the user for a line of text, either prefilled or with a placeholder hint, and reports it
 * through a callback. StartDialog stores the callback and the optional validator, then focuses the
 * field. OK with non-empty, valid text closes the dialog and reports ok; cancel closes it and
 * reports cancel with whatever was typed. Failed validation opens an error confirmation and leaves
 * this dialog open.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextInputDialog : DefaultDialogController {
  private TextInputDialogCallback dialogCallback;
  private StringValidation validationCallback;
  public RectTransform background;
  public InputField inputField;
  public Text dialogText;

  /// <summary>
  /// Ok and yes are aliases of ok, so they compare equal to it.
  /// </summary>
  public enum DialogResult{
    ok,
    cancel,
    Ok = ok,
    yes = ok
  }

  public delegate bool StringValidation(string inputString);
  public delegate void TextInputDialogCallback(DialogResult result, string inputString);

  private Text placeholderText;

  public void StartDialog(string dialogMessage, string fieldString, bool isPlaceholderString, TextInputDialogCallback callback, StringValidation validationMethod) {
    dialogText.text = dialogMessage;
    // The placeholder's Text component is looked up once and then cached.
    if(placeholderText == null)
      placeholderText = inputField.placeholder.GetComponent<Text>();

    if(isPlaceholderString){
      placeholderText.text = fieldString;
      inputField.text = "";
    }else{
      placeholderText.text = "";
      inputField.text = fieldString;
    }
    dialogCallback = callback;
    validationCallback = validationMethod;
    inputField.Select();
  }

  public override void OkButtonClicked() {
    string inputString = inputField.text;

    // With empty text, OK does nothing: there is no callback and the dialog stays open.
    if(!string.IsNullOrEmpty(inputString)){
      if(validationCallback != null && !validationCallback(inputString)){
        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.INVALID_FILENAME_TEXT);
        return;
      }
      EndDialog();

      if(dialogCallback != null)
        dialogCallback(DialogResult.ok, inputString);
    }
  }

  public override void CancelButtonClicked() {
    // The text is read before EndDialog clears the field.
    string inputString = inputField.text;
    EndDialog();
    if(dialogCallback != null)
      dialogCallback(DialogResult.cancel, inputString);
  }

  private void EndDialog() {
    inputField.text = "";
    placeholderText.text = "";
    DialogController.Instance.CloseTextInputDialog();
  }

}
