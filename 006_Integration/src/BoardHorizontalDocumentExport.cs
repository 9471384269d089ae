/*
 * Fills a landscape single-board document with the board's name, a field screenshot, both team
 * logos and both rosters, then hands its camera to DocumentExportManager for capture. Export runs
 * Initialize and MakeDocument, waits for the two roster coroutines and one more frame, and keeps
 * DocumentExportManager.isAdjusting true until documentCamera is set. Clear removes what
 * MakeDocument placed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoardHorizontalDocumentExport : MonoBehaviour
{
	private Camera exportCamera;

	private Image fieldImage;
	private Image homeLogo;
	private Image awayLogo;
	private Text title;
	private RectTransform homeGrid;
	private RectTransform awayGrid;
	private VerticalDocumentPlayerRoster homeRoster;
	private VerticalDocumentPlayerRoster awayRoster;
	private Coroutine homeRosterRoutine;
	private Coroutine awayRosterRoutine;

	/// <summary>
	/// Child references are cached once, but the title is emptied and roster badges are switched
	/// off on every call.
	/// </summary>
	private void Initialize ()
	{
		if (exportCamera == null)
		{
			exportCamera = GetComponentInChildren<Camera> (true);
		}

		if (fieldImage == null)
		{
			fieldImage = transform.Find ("Frame/Field").GetComponent<Image> ();
		}

		if (homeLogo == null)
		{
			homeLogo = transform.Find ("Frame/Home Logo").GetComponent<Image> ();
		}

		if (awayLogo == null)
		{
			awayLogo = transform.Find ("Frame/Away Logo").GetComponent<Image> ();
		}

		if (title == null)
		{
			title = transform.Find ("Frame/Name").GetComponent<Text> ();
		}
		title.text = "";

		if (homeRoster == null)
		{
			homeRoster = transform.Find ("Frame/Home Roster Frame").GetComponent<VerticalDocumentPlayerRoster>();
		}
		homeRoster.hasBadges = false;

		if (awayRoster == null)
		{
			awayRoster = transform.Find ("Frame/Away Roster Frame").GetComponent<VerticalDocumentPlayerRoster>();
		}
		awayRoster.hasBadges = false;
	}

	public IEnumerator Export (BoardView boardView, TeamModel homeTeamModel, TeamModel awayTeamModel, Texture2D fieldScreenshot)
	{
		DocumentExportManager.isAdjusting = true;

		Initialize ();

		MakeDocument(boardView, homeTeamModel, awayTeamModel, fieldScreenshot);
		// Yielding a Coroutine waits until it has finished, so both rosters are complete before
		// the camera is handed over.
		yield return homeRosterRoutine;
		yield return awayRosterRoutine;
		yield return new WaitForEndOfFrame();

		DocumentExportManager.documentCamera = exportCamera;
		DocumentExportManager.isAdjusting = false;
	}

	private void MakeDocument (BoardView boardView, TeamModel homeTeamModel, TeamModel awayTeamModel, Texture2D fieldScreenshot)
	{
		title.text = boardView.m_BoardName;
		
		// Clear destroys this texture, so the document owns the screenshot after this call.
		fieldImage.sprite = Sprite.Create (fieldScreenshot, new Rect (0.0f, 0.0f, fieldScreenshot.width, fieldScreenshot.height), new Vector2 (0.5f, 0.5f));

		// Logos come from the board's own team views, while the team models passed in only feed
		// the rosters.
		Texture2D logo = boardView.m_TeamView1.m_TeamModel.m_TeamLogoImage;
		homeLogo.sprite = Sprite.Create (logo, new Rect (0.0f, 0.0f, logo.width, logo.height), new Vector2 (0.5f, 0.5f));
		logo = boardView.m_TeamView2.m_TeamModel.m_TeamLogoImage;
		awayLogo.sprite = Sprite.Create (logo, new Rect (0.0f, 0.0f, logo.width, logo.height), new Vector2 (0.5f, 0.5f));
		
		// The rosters fill in their own coroutines on Main.Instance; Export waits for both
		// before isAdjusting turns false.
		homeRosterRoutine = Main.Instance.StartCoroutine (homeRoster.MakeRoster(homeTeamModel));
		awayRosterRoutine = Main.Instance.StartCoroutine (awayRoster.MakeRoster(awayTeamModel));
	}
	
	public void Clear ()
	{
		// Only the field texture is destroyed; the logo textures belong to their team models and
		// are only unlinked.
		Destroy (fieldImage.sprite.texture);
		fieldImage.sprite = null;
		homeLogo.sprite = null;
		awayLogo.sprite = null;

		homeRoster.Clear ();
		awayRoster.Clear ();
	}
}
