/*
 * A combo box entry that shows a text label and an optional separator, and reports itself rather
 * than its value when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextComboBoxItem : ComboBoxItem {
	
	public Text itemText;
	public Image separator;

	public void SetText(string text) {
		itemText.text = text;
	}

	public void SetTextSize(int size) {
		itemText.fontSize = size;
	}

	public void SetSeparatorActive(bool active) {
		if (separator != null) {
			separator.enabled = active;
		}
	}

    protected override void Click ()
	{
		parentComboBox.ComboItemClicked (this);
	}
}
