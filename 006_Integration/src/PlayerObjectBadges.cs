/*
 * Chooses between two badge sets under this object, the "Regular Icons" child and the "Picture
 * Icons" child, and lets the visible set fill itself from a PlayerView. Initialize finds both
 * children once and hides them. SetBadges then shows the picture set when the player's team uses a
 * photo appearance, hides the other set, and passes the player to the visible set's SetBadges.
 */
using UnityEngine;

//In charge of enabling and disabling the player badges
public class PlayerObjectBadges : MonoBehaviour {

	//Regular badges
	GameObject captain;
	GameObject hurt;
	GameObject inField;
	GameObject outField;
	GameObject goals;
	GameObject ownGoals;
	GameObject redCards;
	GameObject yellowCards;
	BadgesObjects regularBadges;
	//Picture badges
	BadgesObjects pictureBadges;

	private void Initialize() {
		// Once both sets are found, later calls return at once, so the starting SetActive(false)
		// runs only the first time.
		if (pictureBadges != null && regularBadges != null) {
			return;
		}
		if (regularBadges == null) {
			regularBadges = transform.Find("Regular Icons").GetComponent<BadgesObjects>();
			regularBadges.gameObject.SetActive(false);
		}
		if (pictureBadges == null) {
			pictureBadges = transform.Find("Picture Icons").GetComponent<BadgesObjects>();
			pictureBadges.gameObject.SetActive(false);
		}
	}

	public void SetBadges(PlayerView playerView) {
		Initialize();
		bool usePictureBadges = TeamModel.IsPhotoAppearance (playerView.m_ObjectModel.m_TeamModel.m_Appearance);

		// Exactly one set is active after this, and only that set is refreshed.
		pictureBadges.gameObject.SetActive (usePictureBadges);
		regularBadges.gameObject.SetActive (!usePictureBadges);

		if (usePictureBadges) {
			pictureBadges.SetBadges (playerView);
		}
		else {
			regularBadges.SetBadges (playerView);
		}
	}
}
