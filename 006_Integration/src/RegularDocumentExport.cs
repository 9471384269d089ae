using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single exported page: logos, title, notes and field screenshot. It grows the canvas and camera
/// to fit variable-length notes.
/// </summary>
public class RegularDocumentExport : MonoBehaviour
{
    private const float REGULAR_CAMERA_SIZE = 355f;
    private const float REGULAR_CANVAS_HEIGHT = 710f;

    private Canvas canvas;
    private RectTransform canvasRect;
    private Camera exportCamera;

    private Image homeLogo;
    private Image awayLogo;
    private Image field;

    private Text title;
    private Text notes;

    private RectTransform advancedNotesContainer;
    private Text advPlayers;
    private Text advSpace;
    private Text advIntensity;
    private Text advRest;
    private Text advRepetitions;
    private Text advTime;

    public Text pageNumber;

    /// <summary>
    /// Looks up only the fields still null, so repeat calls are cheap. A child name that does not
    /// match the hierarchy makes Find return null and the GetComponent call throw.
    /// </summary>
    public void Initialize()
    {
        if (canvas == null)
            canvas = GetComponent<Canvas>();

        if (canvasRect == null)
            canvasRect = canvas.GetComponent<RectTransform>();

        if (exportCamera == null)
            exportCamera = transform.Find("Camera").GetComponent<Camera>();

        if (homeLogo == null)
            homeLogo = transform.Find("Home Team Logo").GetComponent<Image>();

        if (awayLogo == null)
            awayLogo = transform.Find("Away Team Logo").GetComponent<Image>();

        if (field == null)
            field = transform.Find("Field Image").GetComponent<Image>();

        if (title == null)
            title = transform.Find("Title Text").GetComponent<Text>();

        if (title == null)
            title = transform.Find("Title Text").GetComponent<Text>();

        if (notes == null)
            notes = transform.Find("Notes Text").GetComponent<Text>();

        if (advancedNotesContainer == null)
            advancedNotesContainer = transform.Find("Advanced Notes Container").GetComponent<RectTransform>();

        if (pageNumber == null)
            pageNumber = transform.Find("Page Number").GetComponent<Text>();

        // The advanced note lookups depend on advancedNotesContainer being found first.
        if (advPlayers == null)
            advPlayers = advancedNotesContainer.Find("Players/Content").GetComponent<Text>();

        if (advSpace == null)
            advSpace = advancedNotesContainer.Find("Space/Content").GetComponent<Text>();

        if (advIntensity == null)
            advIntensity = advancedNotesContainer.Find("Intensity/Content").GetComponent<Text>();

        if (advRest == null)
            advRest = advancedNotesContainer.Find("Rest/Content").GetComponent<Text>();

        if (advTime == null)
            advTime = advancedNotesContainer.Find("Time/Content").GetComponent<Text>();

        if (advRepetitions == null)
            advRepetitions = advancedNotesContainer.Find("Repetitions/Content").GetComponent<Text>();
    }
    // Set all variables from the board
    private void SetElements(Vector2 expectedScreenshotSize, BoardView board, string pageString = "")
    {

        homeLogo.sprite = board.m_TeamView1.m_TeamModel.GetTeamLogoSprite();
        awayLogo.sprite = board.m_TeamView2.m_TeamModel.GetTeamLogoSprite();
        pageNumber.text = pageString;

        // Disable team logos, not showing appropriately
        homeLogo.enabled = false;
        awayLogo.enabled = false;

        field.sprite = Sprite.Create(null, new Rect(0, 0, expectedScreenshotSize.x, expectedScreenshotSize.y), new Vector2(.5f, .5f));

        title.text = board.m_BoardName;

        // SetNotesText replaces the notes text and SetFourCornersText appends to it, so this order
        // must stay.
        SetNotesText(board.m_BoardComments);

        SetFourCornersText(board);
        SetAdvancedNotes(board);

        // This must run after SetAdvancedNotes, because HasAdvancedNotes reads the text components
        // just filled.
        advancedNotesContainer.gameObject.SetActive(HasAdvancedNotes());
    }

    public void SetFinalScreenshot(Texture2D fieldScreenshot)
    {
        // Point filtering with no anisotropy keeps the screenshot's pixels from being blended when
        // the page is scaled.
        fieldScreenshot.filterMode = FilterMode.Point;
        fieldScreenshot.anisoLevel = 0;
        field.sprite = Sprite.Create(fieldScreenshot, new Rect(0, 0, fieldScreenshot.width, fieldScreenshot.height), new Vector2(.5f, .5f));
    }

    #region Info Text
    // If there's text in the FourCornersDialog text boxes, sets the text component with
    // it's corresponding title and white space
    private void SetFourCornersText(BoardView board)
    {

        if (!string.IsNullOrEmpty(board.m_FC1) ||
            !string.IsNullOrEmpty(board.m_FC2) ||
            !string.IsNullOrEmpty(board.m_FC3) ||
            !string.IsNullOrEmpty(board.m_FC4))
        {
            notes.text += "\n\n";
            // The sections are written FC1, FC3, FC2, FC4, so FC3 is shown under the physical
            // heading and FC2 under the psychological one. All four headings appear as soon as any
            // one box has text.
            notes.text += "<color=#800000ff>" + DravatiaText.NotesDialog.TECHNICAL;
            notes.text += "\n" + board.m_FC1 + "</color>";

            notes.text += "\n\n";
            notes.text += "<color=#ffa500ff>" + DravatiaText.NotesDialog.PHYSICAL;
            notes.text += "\n" + board.m_FC3 + "</color>";

            notes.text += "\n\n";
            notes.text += "<color=#008000ff>" + DravatiaText.NotesDialog.PSYCHOLOGICAL;
            notes.text += "\n" + board.m_FC2 + "</color>";

            notes.text += "\n\n";
            notes.text += "<color=#000080ff>" + DravatiaText.NotesDialog.SOCIAL;
            notes.text += "\n" + board.m_FC4 + "</color>";
        }
    }

    // Sets the notes text, making sure to trim the \n at the end of the string
    private void SetNotesText(string text)
    {
        if(string.IsNullOrEmpty(text))
        {
            notes.text = "";
            return;
        }

        notes.text = text;

        //If it was all \n, string should be empty afterwards
        if (notes.text.Length - notes.text.Replace("\n", "").Length == notes.text.Length)
        {
            notes.text = "";
            return;
        }

        //We know there is at least one char in the string, and it's not \n due to the check above
        notes.text = text.TrimEnd(new char[] { '\n' });
    }

    // Sets Advanced Notes, displayed with the notes text
    private void SetAdvancedNotes(BoardView board)
    {
        advPlayers.text = board.m_NotesPlayers;
        advSpace.text = board.m_NotesSpace;
        advTime.text = board.m_NotesTime;
        advIntensity.text = board.m_NotesIntensity;
        advRest.text = board.m_NotesRest;
        advRepetitions.text = board.m_NotesRepetition;
    }

    // Checks to see if any of the advanced notes have a value
    private bool HasAdvancedNotes()
    {
        return !(
            string.IsNullOrEmpty(advPlayers.text) &&
            string.IsNullOrEmpty(advSpace.text) &&
            string.IsNullOrEmpty(advIntensity.text) &&
            string.IsNullOrEmpty(advTime.text) &&
            string.IsNullOrEmpty(advRest.text) &&
            string.IsNullOrEmpty(advRepetitions.text)
            );
    }
    #endregion

    //Clears previous elements
    private void ClearElements()
    {
        // Destroys the previous screenshot texture so each exported page does not keep its own
        // texture alive.
        if (field.sprite != null && field.sprite.texture != null)
        {
            DestroyImmediate(field.sprite.texture);
        }

        homeLogo.sprite = null;
        awayLogo.sprite = null;
        field.sprite = null;

        title.text = "";

        notes.text = "";
    }

    public IEnumerator SetupExport(Vector2 expectedScreenShotSize, BoardView board, string pageNumber = "")
    {
        // isAdjusting stays true across both frame waits and is reset only at the end of the
        // coroutine.
        DocumentExportManager.isAdjusting = true;
        Initialize();
        SetElements(expectedScreenShotSize, board, pageNumber);

        // We have to wait a frame again for it to update to it's actual size
        // Otherwise it gives us a very long number as the field height that throws us off
        yield return new WaitForEndOfFrame();

        AdjustToFitNotes();

        // Wait for it to render the text again
        // We have to wait a frame again for it to update to it's actual size
        // Otherwise it gives us a very long number as the field height that throws us off
        yield return new WaitForEndOfFrame();

        Debug.Break();
  
        // The camera is published only after the page has been resized to fit the notes.
        DocumentExportManager.documentCamera = exportCamera;

        DocumentExportManager.isAdjusting = false;
    }

    //Used to calculate the ratio of the final screenshot in relation to the page
    public Vector2 GetFinalScreenshotSize()
    {
        // The field size as a fraction of the page. For example, a 500×400 field on a 1000×710
        // canvas gives (0.5, about 0.563).
        return field.rectTransform.sizeDelta / canvas.GetComponent<RectTransform>().sizeDelta;
    }

    public void Clear()
    {
        ClearElements();
    }

    /// <summary>
    /// Because the notes and advanced notes take up variable length text-wise, 
    /// we have to adjust the size of the document to match
    /// </summary>
    private void AdjustToFitNotes()
    {

        // The starting extra height is notehing because we don't know if there's text already
        float extraHeight = 0;
        if (!string.IsNullOrEmpty(notes.text))
        {
            // Add extra height in here because we want them to run into each other with no space, sharing the height of the heading
            extraHeight = 20f + notes.rectTransform.sizeDelta.y; // The size of the notes text, plus the box

        }

        extraHeight += HasAdvancedNotes() ? 85f : 0; // Only extend it when you actually have text there

        // Maintains the height to width ratio
        canvasRect.sizeDelta = new Vector2(canvasRect.sizeDelta.x, REGULAR_CANVAS_HEIGHT + extraHeight);

        // Maintain the ratio to the size of the camera, so it zooms out appropropriately
        float newCameraOrthographicSize = REGULAR_CAMERA_SIZE * canvasRect.sizeDelta.y; // Multiplying it cross-wise
        newCameraOrthographicSize /= REGULAR_CANVAS_HEIGHT; // Dividing the cameraSize by the original size gives us the ratio. We multiply the difference in heights by cameraSize to increase it proportionally.
        exportCamera.orthographicSize = newCameraOrthographicSize;

        // Aspect follows the canvas, so the width stays fixed while the height grows.
        exportCamera.aspect = canvasRect.sizeDelta.x / canvasRect.sizeDelta.y; 
    }
}
