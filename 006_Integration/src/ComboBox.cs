/*
 * Base drop-down list. It clones itemPrefab under comboObjectsParent for each value, keeps the
 * clones in comboList, and passes a clicked item's value to the callback set by SetCallback. Flip
 * mirrors the box vertically when it would run below the screen, and mirrors it back when it fits.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboBox : MonoBehaviour {
	
	public delegate void ComboItemCallback(object itemValue);

	private ComboItemCallback comboItemCallback;

	public ScrollRect comboScroll;
	public Transform comboObjectsParent;

	public ComboBoxItem itemPrefab;

	public Vector3 initialPosition;

	public System.Collections.Generic.List<ComboBoxItem> comboList = new System.Collections.Generic.List<ComboBoxItem>();

	public virtual void AddObjectToComboBox(object value) {
		ComboBoxItem newObject = Instantiate (itemPrefab);
		newObject.parentComboBox = this;
		newObject.itemValue = value;

		newObject.transform.SetParent(comboObjectsParent, false);

		comboList.Add (newObject);
	}

	public virtual void SetCallback(ComboItemCallback callback) {
		comboItemCallback = callback;
	}

	public virtual void ComboItemClicked(object itemValue) {
		if (comboItemCallback != null) {
			comboItemCallback (itemValue);
		}
	}

	public void ClearComboBox() {
		for (int i = comboList.Count - 1; i >= 0; i--) {
			ComboBoxItem aux = comboList[i];
			comboList.RemoveAt (i);

			Destroy (aux.gameObject);
		}
	}

	public virtual void Flip() {
		RectTransform rectT = GetComponent<RectTransform> ();
		Vector3 screenPos = UIUtils.uiCamera.WorldToScreenPoint(transform.position);

		Vector3 currentScale = transform.localScale;
		bool isFlipped = currentScale.y < 0;
		// The box would reach below the screen when its screen-space y minus its height is
		// negative. For example, at y 300 with height 400, 300 - 400 = -100, so it flips.
		bool shouldFlip = (screenPos.y - rectT.rect.height) < 0;

		if (isFlipped == shouldFlip) return;

		// The item container is detached before scaling and then reattached with its world
		// position kept, so the items are not mirrored along with the box.
		comboObjectsParent.transform.SetParent (null);

		transform.SetLocalScaleY (-currentScale.y);

		comboObjectsParent.transform.SetParent(comboScroll.transform, true);
		comboObjectsParent.transform.localPosition = initialPosition;

		comboScroll.verticalScrollbar.direction = currentScale.y > 0 ? Scrollbar.Direction.TopToBottom : Scrollbar.Direction.BottomToTop;
		comboScroll.verticalNormalizedPosition = isFlipped ? 1 : 0;
	}
}
