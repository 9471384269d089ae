/*
 * Fills paired home and away formation buttons from FormationModel.formationList, matching each
 * formation to a sprite by name, and shows the pop-up for one team at a time. Initialize sets up
 * the buttons, hides both team panels and moves them to their reference positions. OpenPopUp then
 * shows only the requested team's panel. The static ApplyFormation is what the buttons call to
 * copy a formation's board onto a team.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuickFormationController : MonoBehaviour
{
    /// <summary>
    /// The sprite's name serves as the formation name that FindFormationInArray matches and as the
    /// text on both buttons.
    /// </summary>
    [Serializable]
    public class FormationSprites
    {
        public Sprite formationNormal;
    }

    public GameObject homeTeamPopUp, awayTeamPopUp;
    public FormationSprites[] formationSprites;

    public QuickFormationButton[] homeFormationButtons, awayFormationButtons;
    public RectTransform homePositionReference, awayPositionReference;

    public void OpenPopUp(bool isHomeTeam)
    {
        homeTeamPopUp.SetActive(isHomeTeam);
        awayTeamPopUp.SetActive(!isHomeTeam);
    }

    public void Initialize()
    {
        InitializeFormations();
        homeTeamPopUp.SetActive(false);
        awayTeamPopUp.SetActive(false);
        // RectTransform.position is in world space, so each panel takes its reference object's
        // world position.
        homeTeamPopUp.GetComponent<RectTransform>().position = homePositionReference.position;
        awayTeamPopUp.GetComponent<RectTransform>().position = awayPositionReference.position;
    }

    public void InitializeFormations()
    {
        // i advances only for formations that found a sprite, so buttons fill in list order with
        // no gaps; each team needs at least as many buttons as matched formations. j's start value
        // is always overwritten.
        int i = 0;  // Button index
        int j = -2; // formationSprite index

        for (int k = 0; k < FormationModel.formationList.Count; k++)
        {
            var formationModel = (FormationModel)FormationModel.formationList[k];
            j = FindFormationInArray(formationModel.formationName);

            if (j < 0)
            {
                Debug.LogError("Formation not Found! " + ((FormationModel)FormationModel.formationList[k]).formationName);
                continue;
            }

            SetFormationButtons(i, j, formationModel);
            i++;
        }
    }

    private int FindFormationInArray(string formationName)
    {
        for (int i = 0; i < formationSprites.Length; i++)
        {
            // Ordinal comparison is an exact, case-sensitive match; the first matching sprite
            // wins, and -1 means none matched.
            if (formationSprites[i].formationNormal.name.Equals(formationName, StringComparison.Ordinal))
                return i;
        }

        return -1;
    }

    private void SetFormationButtons(int buttonIndex, int formationSpriteIndex, FormationModel formationModel)
    {
        var homeButton = homeFormationButtons[buttonIndex];
        var awayButton = awayFormationButtons[buttonIndex];

        var scale = awayButton.buttonImage.transform.localScale;
        // Mirrors the away button against the home one. Home x-scale 1 and away 1 give flipX -1,
        // so away becomes -1. A second call sees 1 and -1, which differ, multiplies by 1 and keeps
        // the mirror.
        var flipX = homeButton.buttonImage.transform.localScale.x == scale.x ? -1 : 1;

        awayButton.buttonImage.transform.localScale = new Vector3(scale.x * flipX, scale.y, scale.z);

        var formationSprite = formationSprites[formationSpriteIndex];

        homeButton.buttonImage.sprite = formationSprite.formationNormal;
        homeButton.buttonText.text = formationSprite.formationNormal.name;
        homeButton.formationModel = formationModel;
        homeButton.isHomeTeam = true;

        awayButton.buttonImage.sprite = formationSprite.formationNormal;
        awayButton.buttonText.text = formationSprite.formationNormal.name;
        awayButton.formationModel = formationModel;
        awayButton.isHomeTeam = false;
    }

    public static void ApplyFormation(FormationModel formationToApply, bool isHomeTeam)
    {
        BoardManager.ApplyFormationToTeam(formationToApply.boardToCopy, isHomeTeam);
    }
}
