/*
 * Combo box whose items show text; a click gives the callback both the item's value and its
 * displayed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextComboBox : ComboBox {

	public delegate void TextComboBoxCallback(object itemValue, string itemText);

	public TextComboBoxCallback textCallback;

	public TextComboBoxItem textItemPrefab;

	public new TextComboBoxItem AddObjectToComboBox(object value, string text, int overrideSize = -1) {
		TextComboBoxItem newObject = Instantiate (textItemPrefab);
		newObject.itemValue = value;
		newObject.SetText (text);
		// An overrideSize of -1 keeps the prefab's font size.
		if (overrideSize != -1) {
			newObject.SetTextSize (overrideSize);
		}
		newObject.parentComboBox = this;

		// The previous last item gets its separator back and the new item has none, so only the
		// final item lacks a separator. For example, after adding A and then B, A shows a
		// separator and B does not.
		if (comboList.Count > 0) {
			((TextComboBoxItem)comboList [comboList.Count - 1]).SetSeparatorActive (true);
		}

		newObject.transform.SetParent(comboObjectsParent, false);
		newObject.SetSeparatorActive (false);

		comboList.Add (newObject);

		return newObject;
	}

    public int Count { get { return comboList != null ? comboList.Count : 0; } }

    public void SetCallback(TextComboBoxCallback callback) {
		textCallback = callback;
	}

	public override void ComboItemClicked(object item)
	{
		if (textCallback != null) {
			// The argument is the item itself, as sent by TextComboBoxItem.Click, not the item's
			// value.
			TextComboBoxItem cItem = (TextComboBoxItem)item;
			textCallback (cItem.itemValue, cItem.itemText.text);
		}
	}

	public int GetSelectedItem(string text) {
		int count = 0;
		foreach (ComboBoxItem comboItem in comboList) {
			// Returns the index of the first item whose text matches exactly, or -1 if no item
			// matches.
			if (((TextComboBoxItem)comboItem).itemText.text == text) {
				return count;
			}

			count++;
		}

		return -1;
	}
}
