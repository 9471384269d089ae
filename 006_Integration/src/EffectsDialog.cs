using Integration.API;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Dialog Card: Effects
/// </summary>
public class EffectsDialog : DefaultDialogController
{
	private DualButton trailsButton;
	private DualButton godfingerButton;

	//UI Control
	/// <summary>
	/// Finds the dialog buttons.
	/// </summary>
	public void Initialize()
	{
		// Paths are relative to this dialog's transform, so renaming or moving these children in
		// the prefab makes Find return null and the GetComponent call throw.
		this.trailsButton      = transform.Find("Background/Buttons Grid/Trails Button").GetComponent<DualButton>();
		this.godfingerButton   = transform.Find("Background/Buttons Grid/Godfinger Button").GetComponent<DualButton>();
	}

	/// <summary>
	/// Starts the dialog.
	/// </summary>
	public void StartDialog()
	{
		// 3D navigation is turned off while the dialog is open so that touches on it do not move
		// the camera; EndDialog turns it back on.
		if (!MainButtons.is2DView)
		{
			Board3DManager.Set3dNavigationEnabled(false);
		}

		// The godfinger effect is offered on animated boards, and on any board while in the 3D
		// view.
		this.godfingerButton.gameObject.SetActive(BoardManager.m_CurrentBoardView is AnimatedBoardView || !MainButtons.is2DView);

		//Animation Rendering
		if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
		{
			this.trailsButton.EnableButton();
		}
		else
		{
			this.trailsButton.DisableButton();
		}
	}

	/// <summary>
	/// Ends the dialog.
	/// </summary>
	public void EndDialog()
	{
		DialogController.Instance.CloseEffectsDialog();

		if (!MainButtons.is2DView)
		{
			Board3DManager.Set3dNavigationEnabled(true);
		}
	}

	/// <summary>
	/// Dialog Ok Button click event.
	/// </summary>
	public override void OkButtonClicked()
	{
		EndDialog();
	}

	/// <summary>
	/// Connectors Button click event.
	/// </summary>
	public void ConnectorsButtonClicked()
	{
		DialogController.Instance.OpenConnectorsDialog(BoardManager.m_CurrentBoardView.m_Connectors);
	}

	/// <summary>
	/// Trail Button click event.
	/// </summary>
	public void TrailButtonClicked()
	{
		// The click still arrives while the trails button is disabled, so it has to check the
		// button's state itself.
		if (trailsButton.isInteractable)
		{
			DialogController.Instance.OpenTrailDialog(BoardManager.m_CurrentBoardView.m_Trails);
		}
	}

	/// <summary>
	/// Godfinger Button click event.
	/// </summary>
	public void GodfingerButtonClicked()
	{
		DialogController.Instance.OpenGodfingerDialog(BoardManager.m_CurrentBoardView.m_Godfingers);
	}
}
