/*
 * A DualButton that passes its buttonIndex to the field dialog's camera handler when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class FieldCameraButton : DualButton 
{
	[HideInInspector]
	public int buttonIndex;
	protected override void Start()
	{
	}

	protected override void ButtonClicked()
	{
		DialogController.Instance.fieldDialog.OnCameraButtonClicked(buttonIndex);
	}
}
