using UnityEngine;

public class DefaultDialogController : MonoBehaviour {
	/// <summary>
	/// Hidden from the inspector because it is set at runtime, holding the board state to return to
	/// when the dialog closes.
	/// </summary>
	[HideInInspector] public BoardManager.BOARDMANAGER_STATE previousState;

	/// <summary>
	/// The default OK button action. The class extending this class should fill out what this actually does.
	/// </summary>
	public virtual void OkButtonClicked() {
	}

	/// <summary>
	/// The default cancel button action. The class extending this class should fill out what this actually does.
	/// </summary>
	public virtual void CancelButtonClicked() {
	}

	/// <summary>
	/// This function returns whether this dialog should be accompanied with a smokescreen on background. Can be overridden, but the default value is true.
	/// </summary>
	/// <returns><c>true</c>, if needs smokescreen was gotten, <c>false</c> otherwise.</returns>
	public virtual bool NeedsSmokescreen(){
		// Defaults to true, but can be overridden to get false.
		return true;
	}
}
