/*
 * Shows a title, a description and an image for a feature. Only OK closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewFeatureDialog : DefaultDialogController {
  public Text title;
  public Text description;
  public Image imageSprite;

  public void StartDialog(string aTitle, string textDescription, Sprite sprite){
    title.text = aTitle;
    description.text = textDescription;
    imageSprite.sprite = sprite;
  }

  private void EndDialog() {
    DialogController.Instance.CloseNewFeatureDialog();
  }

  public override void OkButtonClicked() {
    EndDialog();
  }

  /// <summary>
  /// Left empty, so the cancel action does not dismiss the dialog.
  /// </summary>
  public override void CancelButtonClicked() {
  }
}
