/*
 * A combo box entry that draws a jersey through its PlayerPreview, passing style, colours, bib
 * colour and appearance straight on to it.
 */
using UnityEngine;

public class JerseyComboBoxItem : ComboBoxItem {

	public PlayerPreview preview;
	
	public void SetAsInteractable(bool interactable) {
		// The inherited flag controls pointer handling, and the preview is told separately.
		isInteractable = interactable;
		preview.SetInteractable (interactable);
	}

	public void SetJerseyStyle(TeamModel.JERSEY_STYLE jerseyStyle) {
		preview.SetJerseyStyle (jerseyStyle);
	}

	public void UpdateColors(Color color1, Color color2, Color color3, Color color4) {
		preview.SetColors (color1, color2, color3, color4);
	}

	public void UpdateBibColor(Color? bibColor)
	{
		preview.SetBibColor(bibColor);
	}

	public void SetAppearance(TeamModel.APPEARANCE appearance) {
        preview.SetAppearance(appearance, true);
	}
}
