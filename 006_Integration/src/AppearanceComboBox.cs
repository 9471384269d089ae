/*
 * Shows jersey previews, one per appearance value, all drawn with one shared jersey style and one
 * shared four-colour palette. StartAppearanceComboBox stores the style and three colours, derives
 * the fourth through GameObjectManager.GetOutterColor, and repaints the items already in
 * comboList. Items added later keep their defaults until UpdateJerseyStyles or UpdateJerseyColors
 * runs again.
 */
using UnityEngine;

public class AppearanceComboBox : ComboBox {
	public Color[] colors;
	public TeamModel.JERSEY_STYLE jerseyStyle;

	public void StartAppearanceComboBox(Color color1, Color color2, Color color3, TeamModel.JERSEY_STYLE jerseyStyle) {
		comboScroll.verticalNormalizedPosition = 1;

		this.jerseyStyle = jerseyStyle;

		colors = new Color[4];
		colors [0] = color1;
		colors [1] = color2;
		colors [2] = color3;
		colors [3] = GameObjectManager.GetOutterColor (color1, color2, color3);

		UpdateJerseyStyles ();
	}

	public override void AddObjectToComboBox (object value)
	{
		TeamModel.APPEARANCE appearance = (TeamModel.APPEARANCE) value;

		// itemPrefab is declared as ComboBoxItem, so the assigned prefab must be a
		// JerseyComboBoxItem or this cast throws InvalidCastException.
		JerseyComboBoxItem newJerseyItem = Instantiate ((JerseyComboBoxItem) itemPrefab);
		newJerseyItem.transform.localScale = Vector2.one * 0.8f;
		newJerseyItem.parentComboBox = this;
		newJerseyItem.itemValue = value;
		newJerseyItem.SetAppearance (appearance);
		newJerseyItem.transform.SetParent(comboObjectsParent, false);
		comboList.Add (newJerseyItem);
	}

	public void UpdateJerseyColors() {
		for(int i = 0; i < comboList.Count; i++) {
			((JerseyComboBoxItem)comboList [i]).UpdateColors (colors [0], colors [1], colors [2], colors [3]);
		}
	}

	public void UpdateJerseyStyles() {
		for (int i = 0; i < comboList.Count; i++) {
			// Every item is skipped while no four-colour palette exists, as is the case before the
			// first StartAppearanceComboBox call.
			if (comboList [i] == null || colors == null || colors.Length < 4) {
				continue;
			}

			JerseyComboBoxItem jerseyComboBoxItem = (JerseyComboBoxItem)comboList [i];
			jerseyComboBoxItem.SetJerseyStyle (jerseyStyle);
			jerseyComboBoxItem.UpdateColors (colors [0], colors [1], colors [2], colors [3]);
		}
	}
}
