/*
 * Drives a small manipulation panel for one 3D object. OpenDialog makes the object the shared
 * static manipulation target and rebuilds the panel from the object's permission flags.
 * UpdateDialogState sizes the background, picks which toggles and icons show, and settles the
 * object's movement type. Toggle events then change the movement type or the object's billboard
 * setting, and a billboard change rebuilds the panel.
 */
using UnityEngine;

public class ObjectManipulationDialog : DefaultDialogController
{
	private const float BACKGROUND_FULL_WIDTH = 170.9f;

	private const float BACKGROUND_HALF_WIDTH = 101f;

	private const float BACKGROUND_FULL_WIDTH_3 = 340f;

	private const float BACKGROUND_FULL_HEIGHT = 168.9f;

	private const float BACKGROUND_HALF_HEIGHT = 101f;

	private RectTransform background;

	public GameObject translationImage;

	public GameObject rotationImage;

	public ImageToggle translationAndElevationToggle;

	public ImageToggle translationAndRotationToggle;

	public ImageToggle flatAndBillboardToggle;

	public ImageToggle translationAndElevationToggle2;

	/// <summary>
	/// Set by UpdateDialogState when elevation, rotation and translation are all offered. The panel
	/// then widens and uses the second elevation toggle.
	/// </summary>
	private bool threeManipulations;

	/// <summary>
	/// The two-state toggle whose position GetMovementTypeFromSwitch reads: either the elevation
	/// toggle or the rotation toggle.
	/// </summary>
	private ImageToggle currentMovementToggle;

	private Object3DManipulator currentObject;

	private void Awake()
	{
		Initialize();
	}

	public void Initialize()
	{
		background = base.transform.GetChild(0).GetComponent<RectTransform>();
		translationAndRotationToggle.OnStateChanged += OnMovementTypeToggleChanged;
		translationAndElevationToggle.OnStateChanged += OnMovementTypeToggleChanged;
		flatAndBillboardToggle.OnStateChanged += OnBillboardToggleChanged;
		translationAndElevationToggle2.OnStateChanged += OnMovementTripleTypeToggleChanged;
	}

	public void OpenDialog(Object3DManipulator objectManipulator)
	{
		currentObject = objectManipulator;
		Object3DManipulator.SetCurrentTarget(currentObject.transform);
		UpdateDialogState();
	}

	public void CloseDialog()
	{
		// Clears the shared target only while it still refers to this object, so a target chosen
		// elsewhere in the meantime stays.
		if (Object3DManipulator.currentTarget == currentObject)
		{
			Object3DManipulator.SetCurrentTarget(null);
		}
		base.gameObject.SetActive(false);
		UIMaster.Instance.SetBottomBarBlockerActive(false);
	}

	private void UpdateDialogState()
	{
		// flag is true when the object is not marked movable but allows translation; most controls
		// below are shown only with it.
		bool flag = !currentObject.isObjectMovable && currentObject.allowTranslation;
		threeManipulations = false;
		rotationImage.gameObject.SetActive(false);
		// Custom items and text can be billboards. For them the panel is full size with a
		// billboard toggle, and rotation controls stay hidden while billboarding is on.
		if (HasBillboardOption())
		{
			background.SetSizeDeltaX(BACKGROUND_FULL_WIDTH);
			background.SetSizeDeltaY(BACKGROUND_FULL_HEIGHT);
			flatAndBillboardToggle.gameObject.SetActive(true);
			flatAndBillboardToggle.SetState(IsBillboard());
			translationImage.gameObject.SetActive(IsBillboard() && flag || flag && !currentObject.allowElevation && !currentObject.allowRotation);
			translationAndRotationToggle.gameObject.SetActive(flag && currentObject.allowRotation && !IsBillboard());
			rotationImage.gameObject.SetActive(!currentObject.allowElevation && currentObject.allowRotation && !flag && !IsBillboard());
			if (currentObject.allowElevation && currentObject.allowRotation && flag && !IsBillboard())
			{
				threeManipulations = true;
			}
		}
		else if (!currentObject.allowElevation && currentObject.allowRotation && !flag)
		{
			// Rotation only: the panel shrinks to half size with a plain rotation icon, and the
			// object goes straight into rotation mode.
			background.SetSizeDeltaX(BACKGROUND_HALF_WIDTH);
			background.SetSizeDeltaY(BACKGROUND_HALF_HEIGHT);
			flatAndBillboardToggle.gameObject.SetActive(false);
			translationImage.gameObject.SetActive(false);
			translationAndRotationToggle.gameObject.SetActive(false);
			rotationImage.gameObject.SetActive(true);
			currentObject.SetMovementType(MovementType.Rotation);
			threeManipulations = false;
		}
		else
		{
			// Without billboards the width is full when elevation or rotation is allowed,
			// otherwise half; the height is always half here.
			background.SetSizeDeltaX(((currentObject.allowElevation || currentObject.allowRotation) ? BACKGROUND_FULL_WIDTH : BACKGROUND_HALF_WIDTH));
			background.SetSizeDeltaY(BACKGROUND_HALF_HEIGHT);
			flatAndBillboardToggle.gameObject.SetActive(false);
			translationImage.gameObject.SetActive(flag && !currentObject.allowElevation && !currentObject.allowRotation);
			translationAndRotationToggle.gameObject.SetActive(flag && currentObject.allowRotation);
			if (currentObject.allowElevation && currentObject.allowRotation && flag)
			{
				threeManipulations = true;
			}
		}
		translationAndElevationToggle.gameObject.SetActive(flag && currentObject.allowElevation);
		translationAndElevationToggle.locked = false;
		// When the regular elevation toggle stays hidden, it is shown locked and switched on if
		// the object allows elevation during animation. activeInHierarchy reflects the SetActive
		// above only while the dialog itself is active.
		if (!translationAndElevationToggle.gameObject.activeInHierarchy)
		{
			translationAndElevationToggle.gameObject.SetActive(currentObject.allowElevation && currentObject.allowElevationAngleOnAnimation);
			if (translationAndElevationToggle.gameObject.activeInHierarchy)
			{
				translationAndElevationToggle.locked = true;
				translationAndElevationToggle.SetState(true);
			}
		}
		currentMovementToggle = (currentObject.allowElevation ? translationAndElevationToggle : translationAndRotationToggle);
		// Example: elevation, rotation and flag all true on a non-billboard object. The width
		// becomes BACKGROUND_FULL_WIDTH_3, the second elevation toggle replaces the first, and
		// both toggles start on the left. The rotation toggle becomes current, so the final
		// movement type is Translation.
		if (threeManipulations)
		{
			background.SetSizeDeltaX(BACKGROUND_FULL_WIDTH_3);
			translationAndElevationToggle.gameObject.SetActive(false);
			translationAndElevationToggle2.gameObject.SetActive(true);
			translationAndElevationToggle2.SetState(false);
			translationAndRotationToggle.SetState(false);
			currentObject.SetMovementType(MovementType.Translation);
			currentMovementToggle = translationAndRotationToggle;
		}
		else
		{
			translationAndElevationToggle2.gameObject.SetActive(false);
		}
		// The final type comes from the toggle state. In the rotation-only branch the current
		// toggle is hidden, so the fallback to the rotation icon yields Rotation.
		currentObject.SetMovementType(GetMovementTypeFromSwitch());
	}

	private bool HasBillboardOption()
	{
		return currentObject.objectView.m_ObjectType == OBJECT_TYPE.CUSTOM_ITEM || currentObject.objectView.m_ObjectType == OBJECT_TYPE.TEXT;
	}

	public void OnRotationButtonClicked()
	{
		if (Object3DManipulator.currentTarget != null)
		{
			Object3DManipulator.currentTarget.ResetAngle();
		}
	}

	private bool IsBillboard()
	{
		if (!HasBillboardOption())
		{
			return false;
		}
		// Custom items read the flag from their custom properties; any other view reaching here is
		// cast to TextView.
		ItemView itemView = currentObject.objectView as ItemView;
		if (itemView != null)
		{
			return itemView.customProp.isBillboard;
		}
		return ((TextView)currentObject.objectView).GetIsBillboard();
	}

	/// <summary>
	/// Returns Elevation or Rotation when the current toggle is on its right side and Translation
	/// on its left. With the toggle inactive it falls back to whichever icon is visible, or None
	/// when neither is.
	/// </summary>
	private MovementType GetMovementTypeFromSwitch()
	{
		if (currentMovementToggle.isActiveAndEnabled)
		{
			if (currentMovementToggle.IsRight())
			{
				if (currentMovementToggle == translationAndElevationToggle)
				{
					return MovementType.Elevation;
				}
				return MovementType.Rotation;
			}
			return MovementType.Translation;
		}
		if (rotationImage.gameObject.activeInHierarchy)
		{
			return MovementType.Rotation;
		}
		if (translationImage.gameObject.activeInHierarchy)
		{
			return MovementType.Translation;
		}
		return MovementType.None;
	}

	private void OnMovementTypeToggleChanged(bool isRight)
	{
		currentObject.SetMovementType(GetMovementTypeFromSwitch());
	}

	private void OnMovementTripleTypeToggleChanged(bool isRight)
	{
		MovementType movementType = MovementType.Translation;
		if (translationAndElevationToggle2.IsRight())
		{
			movementType = MovementType.Elevation;
		}
		currentObject.SetMovementType(movementType);
	}

	/// <summary>
	/// Stores the flag on the item or text view, updates the object's billboard state and marks the
	/// board file edited. It then rebuilds the panel, because billboarding changes which controls
	/// appear.
	/// </summary>
	private void OnBillboardToggleChanged(bool isRight)
	{
		ItemView itemView = currentObject.objectView as ItemView;
		if (itemView != null)
		{
			itemView.customProp.isBillboard = isRight;
		}
		else
		{
			((TextView)currentObject.objectView).SetIsBillboard(isRight);
		}
		currentObject.UpdateBillboardState();
		BoardManager.m_CurrentFileEdited = true;
		UpdateDialogState();
	}

	public override bool NeedsSmokescreen()
	{
		return false;
	}
}
