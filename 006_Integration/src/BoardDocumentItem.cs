/*
 * Fills one board's frame in the multi-board document with its name, notes fields and a thumbnail,
 * and grows the frame when the notes text is tall. Initialize caches the child Text and Image
 * references. SetElements writes the board's values and starts AdjustToNotes. isAdjusting tells
 * BoardDocumentExport when the frame's height can be read. After a page is captured,
 * ReleaseElements destroys the thumbnail texture and empties the texts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoardDocumentItem : MonoBehaviour
{
	/// <summary>
	/// Notes taller than this grow the frame by the excess height.
	/// </summary>
	private const float NOTES_HEIGHT_THRESHOLD = 200.0f;
	
	[HideInInspector]
	public Image thumbnail;
	[HideInInspector]
	public Text boardName;
	[HideInInspector]
	public Text players;
	[HideInInspector]
	public Text space;
	[HideInInspector]
	public Text intensity;
	[HideInInspector]
	public Text time;
	[HideInInspector]
	public Text rest;
	[HideInInspector]
	public Text repetitions;
	[HideInInspector]
	public Text notes;
	[HideInInspector]
	public RectTransform rectTransform;
	/// <summary>
	/// True from SetElements until the notes resize has settled.
	/// </summary>
	[HideInInspector]
	public bool isAdjusting;

	/// <summary>
	/// Each reference is looked up by child path only while it is unset, so repeated calls, such as
	/// the one inside SetElements, mostly just rerun SetString on every DravatiaTextComponent.
	/// </summary>
	public void Initialize ()
	{
		if (rectTransform == null)
		{
			rectTransform = GetComponent<RectTransform> ();
		}

		if (thumbnail == null)
		{
			thumbnail = transform.Find ("Thumbnail").GetComponent<Image> ();
		}
		if (boardName == null)
		{
			boardName = transform.Find ("Name/Content").GetComponent <Text> ();
		}

		if (players == null)
		{
			players = transform.Find ("Players/Content").GetComponent <Text> ();
		}

		if (space == null)
		{
			space = transform.Find ("Area/Content").GetComponent <Text> ();
		}

		if (intensity == null)
		{
			intensity = transform.Find ("Intensity/Content").GetComponent <Text> ();
		}

		if (time == null)
		{
			time = transform.Find ("Time/Content").GetComponent <Text> ();
		}

		if (rest == null)
		{
			rest = transform.Find ("Rest/Content").GetComponent <Text> ();
		}

		if (repetitions == null)
		{
			repetitions = transform.Find ("Repetitions/Content").GetComponent <Text> ();
		}

		
		if (notes == null)
		{
			notes = transform.Find ("Notes/Content").GetComponent <Text> ();
		}

		DravatiaTextComponent[] fictComps = GetComponentsInChildren<DravatiaTextComponent> (true);
		
		for (int i = 0; i < fictComps.Length; i++)
		{
			fictComps [i].SetString ();
		}
	}

	public void SetElements (BoardView board)
	{
		Initialize ();

		boardName.text = board.m_BoardName;
		players.text = board.m_NotesPlayers;
		space.text = board.m_NotesSpace;
		intensity.text = board.m_NotesIntensity;
		time.text = board.m_NotesTime;
		rest.text = board.m_NotesRest;
		repetitions.text = board.m_NotesRepetition;
		notes.text = board.m_BoardComments;
		SetFourCornersText (board);

		// StartCoroutine runs AdjustToNotes up to its first yield at once, so isAdjusting is
		// already true when this method returns.
		Main.Instance.StartCoroutine (AdjustToNotes ());
	}


    private void SetFourCornersText(BoardView board)
    {
        // The sections are added only if any of the four texts is non-empty, and then all four
        // appear, with a bare heading for any empty one. They go in the order FC1, FC3, FC2, FC4,
        // each wrapped in its own rich-text colour.
        if(string.IsNullOrEmpty(board.m_FC1) == false || string.IsNullOrEmpty(board.m_FC2) == false || string.IsNullOrEmpty(board.m_FC3) == false || string.IsNullOrEmpty(board.m_FC4) == false)
        {
            notes.text += "\n\n";
            notes.text +=  "<color=#800000ff>" + DravatiaText.NotesDialog.TECHNICAL;
            notes.text += "\n" + board.m_FC1 + "</color>";
            notes.text += "\n\n";

            notes.text +=  "<color=#ffa500ff>" + DravatiaText.NotesDialog.PHYSICAL;
            notes.text += "\n" + board.m_FC3 + "</color>";
            notes.text += "\n\n";

            notes.text +=  "<color=#008000ff>" + DravatiaText.NotesDialog.PSYCHOLOGICAL;
            notes.text += "\n" + board.m_FC2 + "</color>";
            notes.text += "\n\n";

            notes.text +=  "<color=#000080ff>" + DravatiaText.NotesDialog.SOCIAL;
            notes.text += "\n" + board.m_FC4 + "</color>";
        }

    }


	private IEnumerator AdjustToNotes ()
	{
		isAdjusting = true;

		yield return new WaitForEndOfFrame ();

		// Read one frame later so the height reflects the new text; for example, a notes height of
		// 260 grows both the frame and the notes' parent by 60.
		float notesHeight = notes.rectTransform.sizeDelta.y;
		if (notesHeight > NOTES_HEIGHT_THRESHOLD)
		{
			rectTransform.sizeDelta += new Vector2 (0.0f, notesHeight - NOTES_HEIGHT_THRESHOLD);
			notes.rectTransform.parent.GetComponent<RectTransform> ().sizeDelta += new Vector2 (0.0f, notesHeight - NOTES_HEIGHT_THRESHOLD);
		}

		// The flag clears one frame after the resize, so the height Export reads already includes
		// it.
		yield return new WaitForEndOfFrame ();

		isAdjusting = false;
	}

	public void SetThumbnail (Texture2D thumb)
	{
		thumb.filterMode = FilterMode.Point;
		// The sprite spans the whole texture with a centred pivot, drawn with point filtering.
		thumbnail.sprite = Sprite.Create (thumb, new Rect (0.0f, 0.0f, thumb.width, thumb.height), new Vector2 (0.5f, 0.5f));
	}

	public Vector2 GetThumbnailSize ()
	{
		return thumbnail.rectTransform.sizeDelta;
	}

	/// <summary>
	/// Because the thumbnail reference is dropped, GetThumbnailSize and SetThumbnail need
	/// Initialize to look it up again before the item is reused.
	/// </summary>
	public void ReleaseElements ()
	{
		DestroyImmediate (thumbnail.sprite.texture);
		thumbnail = null;
		boardName.text = "";
		players.text = "";
		space.text = "";
		intensity.text = "";
		time.text = "";
		rest.text = "";
		repetitions.text = "";
		notes.text = "";
	}
}
