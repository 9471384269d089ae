/*
 * Shows a player's badge icons by switching named child objects on or off from the player's
 * PlayerBadges. It also writes the goal and own-goal counts into those icons' text labels.
 * SetBadges calls Initialize before touching any child, so the lookups happen before first use.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPreviewBadges : MonoBehaviour
{
    private GameObject captain;
    private GameObject hurt;
    private GameObject inField;
    private GameObject outField;
    private GameObject goals;
    private GameObject ownGoals;
    private GameObject redCards;
    private GameObject yellowCards;

    private Text goalsText;
    private Text ownGoalsText;

    private bool isInitialized;

    /// <summary>
    /// Each child is found by its exact name directly under this transform. If a name is missing,
    /// Find returns null and reading .gameObject throws a NullReferenceException.
    /// </summary>
    private void Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        captain = transform.Find("Captain Icon").gameObject;
        hurt = transform.Find("Hurt Icon").gameObject;
        inField = transform.Find("In Field Icon").gameObject;
        outField = transform.Find("Out Field Icon").gameObject;

        goals = transform.Find("Goals Icon").gameObject;
        // Passing true also searches inactive children, so the label is found even while the icon
        // is hidden.
        goalsText = goals.GetComponentInChildren<Text>(true);

        ownGoals = transform.Find("Own Goals Icon").gameObject;
        ownGoalsText = ownGoals.GetComponentInChildren<Text>(true);

        redCards = transform.Find("Red Card Icon").gameObject;
        yellowCards = transform.Find("Yellow Card Icon").gameObject;
    }

    public void SetBadges(PlayerView playerView)
    {
        Initialize();

        PlayerBadges playerBadges = playerView.badges;

        captain.SetActive(playerBadges.isCaptain);
        hurt.SetActive(playerBadges.isHurt);
        inField.SetActive(playerBadges.inField);
        outField.SetActive(playerBadges.outField);

        // A count of zero hides the icon. A goalCount of 2 shows it with the label "2", while the
        // card counts only decide visibility and set no text.
        goals.SetActive(playerBadges.goalCount > 0);
        ownGoals.SetActive(playerBadges.ownGoalCount > 0);
        redCards.SetActive(playerBadges.redCardCount > 0);
        yellowCards.SetActive(playerBadges.yellowCardCount > 0);

        goalsText.text = playerBadges.goalCount.ToString();
        ownGoalsText.text = playerBadges.ownGoalCount.ToString();
    }
}
