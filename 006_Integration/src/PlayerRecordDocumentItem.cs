/*
 * Fills one player card for the record document from a PlayerModel and sizes the card to fit its
 * notes. Initialize caches the child Image and Text references by path and refreshes the
 * DravatiaTextComponent labels. SetElements calls Initialize and writes the player's fields. It
 * then appends the colored four-corners section to the notes. Finally it either fixes the card at
 * 260 units tall or starts AdjustNotes, and callers that need the final height must wait while
 * isAdjusting is true. ReleaseElements clears the written content.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerRecordDocumentItem : MonoBehaviour
{
    private Image frame;
    private Image picture;
    private Image starter;
    private Image notesDecoration;

    private Text playerName;
    private Text number;
    private Text age;
    private Text weight;
    private Text playerHeight;
    private Text notes;

    public Sprite nonStarterSprite;

    [HideInInspector] public RectTransform rectTransform;
    /// <summary>
    /// AdjustNotes keeps this true across the frames it runs; RecordDocumentExport polls it before
    /// reading rectTransform.sizeDelta.
    /// </summary>
    [HideInInspector] public bool isAdjusting = false;

    public void Initialize()
    {
        if (frame == null)
        {
            frame = GetComponent<Image>();
        }

        if (picture == null)
        {
            picture = transform.Find("Picture").GetComponent<Image>();
        }

        if (starter == null)
        {
            starter = transform.Find("Starter Icon").GetComponent<Image>();
        }

        if (notesDecoration == null)
        {
            notesDecoration = transform.Find("Notes").GetComponent<Image>();
        }

        if (playerName == null)
        {
            playerName = transform.Find("Name/Content").GetComponent<Text>();
        }

        if (number == null)
        {
            number = transform.Find("Number/Content").GetComponent<Text>();
        }

        if (age == null)
        {
            age = transform.Find("Age/Content").GetComponent<Text>();
        }

        if (weight == null)
        {
            weight = transform.Find("Weight/Content").GetComponent<Text>();
        }

        if (playerHeight == null)
        {
            playerHeight = transform.Find("Height/Content").GetComponent<Text>();
        }

        if (notes == null)
        {
            notes = transform.Find("Notes/Content").GetComponent<Text>();
        }

        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        // This runs on every call, including the repeat call from SetElements, and it includes
        // inactive children.
        DravatiaTextComponent[] dravatiaTextComponents = GetComponentsInChildren<DravatiaTextComponent>(true);
        foreach (DravatiaTextComponent dravatiaTextComponent in dravatiaTextComponents)
        {
            dravatiaTextComponent.SetString();
        }
    }

    public void SetElements(PlayerModel player)
    {
        Initialize();

        // Without a photo the picture's override sprite is left as it is, so a card keeps any
        // earlier override unless ReleaseElements ran.
        if (player.m_Photo != null)
        {
            float width = player.m_Photo.width;
            float height = player.m_Photo.height;
            picture.overrideSprite = Sprite.Create(player.m_Photo, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        }

        playerName.text = player.m_Name;
        number.text = !string.IsNullOrEmpty(player.m_Number) ? player.m_Number.ToString() : "";
        age.text = player.m_Age;
        weight.text = player.m_Weight;
        playerHeight.text = player.m_Height;
        notes.text = player.m_Notes;
        SetFourCornersText(player);

        // For starters the override is cleared so the prefab's own starter sprite shows; any other
        // lineup value shows nonStarterSprite.
        starter.overrideSprite = player.m_Lineup == PositionOptions.Starter ? null : nonStarterSprite;
        // This check runs after SetFourCornersText, so a player with no notes but any four-corners
        // field set still gets the notes decoration.
        if (string.IsNullOrEmpty(notes.text))
        {
            notesDecoration.gameObject.SetActive(false);
            frame.rectTransform.sizeDelta = new Vector2(frame.rectTransform.sizeDelta.x, 260f);
        }
        else
        {
            notesDecoration.gameObject.SetActive(true);
            // The coroutine is hosted on Main.Instance rather than on this card, so it does not
            // depend on this card's own active state.
            Main.Instance.StartCoroutine(AdjustNotes());
        }
    }

    private void SetFourCornersText(PlayerModel player)
    {
        // The whole section is added if any one of the four fields is set, and empty fields still
        // get their heading. The physical heading shows m_FC3 and the psychological heading shows
        // m_FC2.
        if (!string.IsNullOrEmpty(player.m_FC1) || !string.IsNullOrEmpty(player.m_FC2) || !string.IsNullOrEmpty(player.m_FC3) || !string.IsNullOrEmpty(player.m_FC4))
        {
            notes.text += "\n\n";
            notes.text += "<color=#800000ff>" + DravatiaText.NotesDialog.TECHNICAL;
            notes.text += "\n" + player.m_FC1 + "</color>";

            notes.text += "\n\n";
            notes.text += "<color=#ffa500ff>" + DravatiaText.NotesDialog.PHYSICAL;
            notes.text += "\n" + player.m_FC3 + "</color>";

            notes.text += "\n\n";
            notes.text += "<color=#008000ff>" + DravatiaText.NotesDialog.PSYCHOLOGICAL;
            notes.text += "\n" + player.m_FC2 + "</color>";

            notes.text += "\n\n";
            notes.text += "<color=#000080ff>" + DravatiaText.NotesDialog.SOCIAL;
            notes.text += "\n" + player.m_FC4 + "</color>";
        }
    }

    private IEnumerator AdjustNotes()
    {
        isAdjusting = true;
        // Waiting for the frame end means the notes text set this frame has gone through layout
        // before its rect height is read.
        yield return new WaitForEndOfFrame();

        float notesSpacing = 40f;
        float height = notes.rectTransform.sizeDelta.y + notesSpacing;
        notesDecoration.rectTransform.sizeDelta = new Vector2(notesDecoration.rectTransform.sizeDelta.x, height);
        // Example: a notes rect 100 tall gives 140 for the decoration and a frame height of 260 +
        // 140 + 30 = 430.
        frame.rectTransform.sizeDelta = new Vector2(frame.rectTransform.sizeDelta.x, (260f + height + 30f));

        yield return new WaitForEndOfFrame();
        isAdjusting = false;
    }

    public void ReleaseElements()
    {
        picture.overrideSprite = null;
        playerName.text = "";
        number.text = "";
        age.text = "";
        weight.text = "";
        playerHeight.text = "";
        notes.text = "";
        starter.overrideSprite = null;
    }
}
