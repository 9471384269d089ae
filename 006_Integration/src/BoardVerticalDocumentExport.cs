/*
 * Fills a vertical export document with a board's title, a field screenshot, both teams' logos and
 * names, and two player rosters, then hands its camera to DocumentExportManager. Export is a
 * coroutine. It raises the shared DocumentExportManager.isAdjusting flag, resolves the child UI
 * elements through Initialize, and fills them through MakeDocument. It then waits until both
 * rosters clear their own isAdjusting flags before publishing the camera and lowering the shared
 * flag. Clear drops the sprites and the screenshot texture so the document can be filled again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoardVerticalDocumentExport : MonoBehaviour
{
	private Camera exportCamera;

	private Image fieldImage;
	private Image homeLogo;
	private Image awayLogo;

	private Text homeName;
	private Text awayName;

	private Text exportTitle;

	private VerticalDocumentPlayerRoster homeRoster;
	private VerticalDocumentPlayerRoster awayRoster;

	private int[] initialTeamOrder;

	/// <summary>
	/// Each child is looked up by path only while its field is still null, so repeated calls reuse
	/// the cached references. A renamed child makes transform.Find return null and the GetComponent
	/// call throw. Badges are switched on for both rosters on every call.
	/// </summary>
	public void Initialize()
    {
        if (exportCamera == null)
        {
			exportCamera = GetComponentInChildren<Camera>(true);
		}

        if(exportTitle == null)
        {
			exportTitle = transform.Find("Frame/Name").GetComponent<Text>();
		}

        if (fieldImage == null)
        {
			fieldImage = transform.Find("Frame/Field").GetComponent<Image>();
		}

		if (homeLogo == null)
		{
			homeLogo = transform.Find("Frame/Teams Frame/Home Logo").GetComponent<Image>();
		}

		if (awayLogo == null)
		{
			awayLogo = transform.Find("Frame/Teams Frame/Away Logo").GetComponent<Image>();
		}

		if (homeName == null)
		{
			homeName = transform.Find("Frame/Teams Frame/Home Name").GetComponent<Text>();
		}

		if (awayName == null)
		{
			awayName = transform.Find("Frame/Teams Frame/Away Name").GetComponent<Text>();
		}

		if (homeRoster == null)
		{
			homeRoster = transform.Find("Frame/Home Roster Frame").GetComponent<VerticalDocumentPlayerRoster>();
		}
		homeRoster.hasBadges = true;

		if (awayRoster == null)
		{
			awayRoster = transform.Find("Frame/Away Roster Frame").GetComponent<VerticalDocumentPlayerRoster>();
		}
		awayRoster.hasBadges = true;
	}

	public IEnumerator Export(BoardView boardView, TeamModel homeTeamModel, TeamModel awayTeamModel,
		Texture2D fieldScreenshot)
    {
		DocumentExportManager.isAdjusting = true;

		Initialize();

		MakeDocument(boardView, homeTeamModel, awayTeamModel, fieldScreenshot);

		// The rosters position their sections only after end-of-frame waits, so the camera is
		// published only once both layouts have settled.
		while (homeRoster.isAdjusting || awayRoster.isAdjusting)
        {
			yield return new WaitForEndOfFrame();
        }

		DocumentExportManager.documentCamera = exportCamera;

		DocumentExportManager.isAdjusting = false;

	}

	private void MakeDocument(BoardView boardView, TeamModel homeTeamModel, TeamModel awayTeamModel,
		Texture2D fieldScreenshot)
    {
		exportTitle.text = boardView.m_BoardName;

		fieldImage.sprite = Sprite.Create(fieldScreenshot,
			new Rect(0, 0, fieldScreenshot.width, fieldScreenshot.height),
			new Vector2(0.5f, 0.5f));

		// Logos and names are read from the board's team views, while the rosters are built from
		// the team models passed in. Each sprite covers the whole texture with a centred pivot.
		Texture2D logo = boardView.m_TeamView1.m_TeamModel.m_TeamLogoImage;
		homeLogo.sprite = Sprite.Create(logo, new Rect(0, 0, logo.width, logo.height), new Vector2(0.5f, 0.5f));
		logo = boardView.m_TeamView2.m_TeamModel.m_TeamLogoImage;
		awayLogo.sprite = Sprite.Create(logo, new Rect(0, 0, logo.width, logo.height), new Vector2(0.5f, 0.5f));

		homeName.text = boardView.m_TeamView1.m_TeamModel.m_TeamName;
		awayName.text = boardView.m_TeamView2.m_TeamModel.m_TeamName;

		// The roster coroutines run on Main.Instance, so their lifetime is tied to that object
		// rather than to this component.
		Main.Instance.StartCoroutine(homeRoster.MakeRoster(homeTeamModel));
		Main.Instance.StartCoroutine(awayRoster.MakeRoster(awayTeamModel));
	}

	public void Clear()
    {
		// Only the screenshot texture is destroyed. The logo textures come from the team models,
		// so only their sprites are dropped.
		Destroy(fieldImage.sprite.texture);

		fieldImage.sprite = null;
		homeLogo.sprite = null;
		awayLogo.sprite = null;

		homeRoster.Clear();
		awayRoster.Clear();
	}
}
