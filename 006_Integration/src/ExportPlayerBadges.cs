/*
 * Shows or hides a player's badge icons on an export layout from the counts and flags in a
 * PlayerView's badges. SetBadges first resolves the Image references under the public containers.
 * It then toggles each icon and container from the badge values. The containers must be assigned
 * and must hold the expected children before it runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExportPlayerBadges : MonoBehaviour
{
    public GameObject goalsContainer;
    public GameObject ownGoalsContainer;
    public GameObject cardsContainer;
    public GameObject captainContainer;
    public GameObject fieldsContainer;

    private GameObject hurt = null;
    private Image goal = null;
    private Image goalSecond = null;
    private Image ownGoal = null;
    private Image ownGoalSecond = null;
    private Image redCard = null;
    private Image yellowCard = null;
    private Image yellowCardSecond = null;
    private Image individualField = null;

    private bool isInitialized = false;

    private void Initialize()
    {
        if (isInitialized)
        {
            return;
        }

        goal = goalsContainer.GetComponent<Image>();
        // The second goal, own-goal and yellow-card icons are each the first child of the matching
        // Image object, so at most two icons show per kind; for example goalCount 3 shows both
        // goal icons and nothing more.
        goalSecond = goal.transform.GetChild(0).GetComponent<Image>();
        ownGoal = ownGoalsContainer.GetComponent<Image>();
        ownGoalSecond = ownGoal.transform.GetChild(0).GetComponent<Image>();
        yellowCard = cardsContainer.GetComponent<Image>();
        yellowCardSecond = yellowCard.transform.GetChild(0).GetComponent<Image>();
        redCard = yellowCard.transform.GetChild(1).GetComponent<Image>();
        // The hurt icon is found by name as a sibling of the cards container, under that
        // container's parent.
        hurt = cardsContainer.transform.parent.Find("Hurt Icon").gameObject;
        individualField = transform.Find("Individual Field Icon").GetComponent<Image>();
    }

    public void SetBadges(PlayerView playerView)
    {
        Initialize();

        PlayerBadges playerBadges = playerView.badges;

        goal.enabled = playerBadges.goalCount > 0;
        goalSecond.enabled = playerBadges.goalCount > 1;
        goalsContainer.SetActive(playerBadges.goalCount > 0);

        ownGoal.enabled = playerBadges.ownGoalCount > 0;
        ownGoalSecond.enabled = playerBadges.ownGoalCount > 1;
        ownGoalsContainer.SetActive(playerBadges.ownGoalCount > 0);

        yellowCard.enabled = playerBadges.yellowCardCount > 0;
        yellowCardSecond.enabled = playerBadges.yellowCardCount > 1;
        redCard.enabled = playerBadges.redCardCount > 0;
        cardsContainer.SetActive(playerBadges.yellowCardCount > 0 || playerBadges.redCardCount > 0);

        // With both inField and outField set, the combined fields container shows and the single
        // icon hides. With exactly one set, only the single icon shows. With neither set, both are
        // hidden.
        fieldsContainer.SetActive(playerBadges.inField && playerBadges.outField);
        individualField.enabled = !(playerBadges.inField == playerBadges.outField);

        if (!playerBadges.inField || !playerBadges.outField)
        {
            Sprite fieldIcon;

            // Entering uses the container's own sprite and leaving uses its first child's sprite.
            // When both flags are false this still runs and copies the child sprite, but the
            // single icon is disabled, so it stays hidden.
            if (playerBadges.inField)
            {
                fieldIcon = fieldsContainer.GetComponent<Image>().sprite;
            }
            else
            {
                fieldIcon = fieldsContainer.transform.GetChild(0).GetComponent<Image>().sprite;
            }

            individualField.sprite = fieldIcon;
        }

        captainContainer.SetActive(playerBadges.isCaptain);
        hurt.SetActive(playerBadges.isHurt);
    }
}
