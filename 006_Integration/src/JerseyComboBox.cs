/*
 * Lists one jersey preview per JERSEY_STYLE value, all painted with one shared four-colour
 * palette. StartJerseyComboBox scrolls to the top, stores the palette and repaints the items
 * already in comboList. Items should therefore be added before it runs, or be repainted with
 * UpdateJerseyColors afterwards.
 */
using UnityEngine;

public class JerseyComboBox : ComboBox {
	
	public Color[] colors;
	public JerseyComboBoxItem jerseyItemPrefab;

	public Sprite photoIconSprite;

	public void StartJerseyComboBox(Color color1, Color color2, Color color3, Color outlineColor) {
		comboScroll.verticalNormalizedPosition = 1;

		colors = new Color[4];
		colors [0] = color1;
		colors [1] = color2;
		colors [2] = color3;
		colors [3] = outlineColor;

		UpdateJerseyColors ();
	}

	public override void AddObjectToComboBox (object value)
	{
		JerseyComboBoxItem newJerseyItem = Instantiate (jerseyItemPrefab);
		newJerseyItem.transform.SetParent (comboObjectsParent, false);
		newJerseyItem.transform.localScale = Vector2.one * 0.8f;
		newJerseyItem.parentComboBox = this;
		newJerseyItem.itemValue = value;

		newJerseyItem.SetJerseyStyle ((TeamModel.JERSEY_STYLE)value);
		newJerseyItem.SetAsInteractable (true);

		comboList.Add (newJerseyItem);
	}

	public void UpdateJerseyColors() {
		// colors is null until StartJerseyComboBox has run, so calling this earlier while the list
		// holds items throws.
		for(int i = 0; i < comboList.Count; i++) {
			((JerseyComboBoxItem)comboList [i]).UpdateColors (colors [0], colors [1], colors [2], colors [3]);
		}
	}

	public void UpdateJerseyAppearances(TeamModel.APPEARANCE appearance) {
		for (int i = 0; i < comboList.Count; i++) {
			((JerseyComboBoxItem)comboList [i]).SetAppearance (appearance);
		}
	}
}
