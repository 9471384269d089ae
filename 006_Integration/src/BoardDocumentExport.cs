/*
 * Lays out a multi-board document as UI pages and captures each page into an image file or a PDF
 * page. Export is a coroutine that gathers the chosen static and animated boards and builds a
 * project header, an optional team header and one frame per board through the private Set helpers.
 * BoardDocumentPage decides where each element goes and whether it still fits. Export then shows
 * the pages one at a time, renders board thumbnails at document resolution, and screenshots the
 * page with the export camera. DocumentExportManager.isAdjusting stays true for the whole run, and
 * DocumentExportManager.documentPaths receives the output paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BoardDocumentExport : MonoBehaviour
{
	/// <summary>
	/// A page remembers the kind of its last element to choose the gap before the next one, and
	/// none marks an empty page.
	/// </summary>
	public enum PageElements { project, team, board, none }

	private const float CAMERA_RECT_WIDTH = 0.53f;

	/// <summary>
	/// Initialize finds this from the child named Camera, and Export calls Initialize first, so it
	/// is set before any capture.
	/// </summary>
	private Camera exportCamera;

	public RectTransform documentHeaderPrefab;
	public RectTransform teamHeaderPrefab;
	public BoardDocumentItem boardFramePrefab;
	public BoardDocumentPage pagePrefab;

	public void Initialize ()
	{
		if (exportCamera == null)
		{
			exportCamera = transform.Find ("Camera").GetComponent<Camera> ();
		}
	}

	/// <summary>
	/// Static board indexes are read from BoardManager.m_BoardViewList and animated ones from
	/// m_AnimationBoardViewList, all static boards first. That order is the order frames are laid
	/// out and later matched to thumbnails. With asPdf the path goes to the PDF writer unchanged;
	/// otherwise it is treated as a folder.
	/// </summary>
	public IEnumerator Export (string documentName, int[] staticBoards, int[] animatedBoards, string path, bool asPdf)
	{
        DocumentExportManager.isAdjusting = true;

		Initialize ();
	

		List<BoardView> boards = new List<BoardView> ();

		for (int i = 0; i < staticBoards.Length; i++)
		{
			boards.Add (BoardManager.m_BoardViewList [staticBoards [i]]);
		}


		for (int i = 0; i < animatedBoards.Length; i++)
		{
			boards.Add (BoardManager.m_AnimationBoardViewList [animatedBoards [i]]);
		}

		int boardCounter = 0;
		BoardDocumentPage page = InstantiatePage ();

		RectTransform projectHeader = SetHeader (documentName);
		page.PositionElement (projectHeader, PageElements.project);

		// The team header is added only when the current team's name matches neither of the two
		// fixed names, ignoring case; otherwise the first board follows the project header
		// directly.
		if ((BoardManager.m_CurrentTeam1Model.m_TeamName.Equals("Lorvitia Sports", System.StringComparison.OrdinalIgnoreCase)
            || BoardManager.m_CurrentTeam1Model.m_TeamName.Equals("Jaguar F.C.", System.StringComparison.OrdinalIgnoreCase))
            == false )
		{
			RectTransform teamHeader = SetTeam (BoardManager.m_CurrentTeam1Model.GetTeamLogoSprite (), BoardManager.m_CurrentTeam1Model.m_TeamName);
			page.PositionElement (teamHeader, PageElements.team);
		}
		
		while (boardCounter < boards.Count)
		{
			BoardDocumentItem boardFrame = SetBoard (boards [boardCounter++]);
			// A frame's height is final only after its notes resize, so the loop waits whole
			// frames until its isAdjusting clears.
			while (boardFrame.isAdjusting)
			{
				yield return new WaitForEndOfFrame ();
			}
			
			// The fit test adds the gap after the current page's last element; for example, a
			// 500-high frame after another board needs 530 of room.
			float elementHeight = boardFrame.rectTransform.sizeDelta.y;
			elementHeight += BoardDocumentPage.GetSpacing (page.lastElement);
			
			// A full page is hidden and a fresh one started; hidden pages stay as children and are
			// collected again below.
			if (!page.CanFitElement (elementHeight))
			{
				page.gameObject.SetActive(false);
				page = InstantiatePage ();
			}
			
			page.PositionElement (boardFrame.rectTransform, PageElements.board);
		}
		
		// Every page ends up inactive, so during capture only the page being rendered is visible.
		page.gameObject.SetActive(false);

		yield return new WaitForEndOfFrame ();

        
		BoardDocumentPage[] pages = GetComponentsInChildren<BoardDocumentPage> (true);
		// A PDF produces one output path, filled after the last page; image export produces one
		// path per page.
		if (asPdf)
		{
			DocumentExportManager.documentPaths = new string[1];
		} else
		{
			DocumentExportManager.documentPaths = new string[pages.Length];
		}
		PDFGenerator pdfGenerator = null;
		if (!asPdf)
		{
			// Backslashes become forward slashes and the document name is appended, so pages are
			// later stored as folder/name (0), folder/name (1) and so on.
			path = path.Replace("\\", "/") + "/" + documentName;
		}
		if (asPdf)
		{
			pdfGenerator = new PDFGenerator ();
			pdfGenerator.StartMultiPagePDF (path,documentName);
		}

		int docWidth;
		int docHeight;
		QualityDefines.GetRecordAndMultiBoardDocumentSize (out docWidth, out docHeight);

		Canvas canvas = gameObject.GetComponent<Canvas> ();
		Vector2 canvasSize = canvas.GetComponent<RectTransform>().sizeDelta;


		// boardCounter runs across all pages, so the items found on each page must come in the
		// same order as the boards list for thumbnails to match their frames.
		boardCounter = 0;
		for (int i = 0; i < pages.Length; i++)
		{
			pages [i].gameObject.SetActive (true);
			pages [i].SetPageNumber (i + 1, pages.Length);
			BoardDocumentItem[] boardItems = pages [i].GetComponentsInChildren<BoardDocumentItem> (true);
			for (int j = 0; j < boardItems.Length; j++)
			{
				//need to refresh texture PNG, it seems changing the
				//texture link only une a random texture on the list
				boards[boardCounter].m_FieldModel.ChangeFieldTexture(boards [boardCounter].m_FieldModel.currentTexture);

				//converting element size to screenshot size
				//rendering a much bigger texture gives the board much more resolution
				Vector2 thumbSize = boardItems [j].GetThumbnailSize ();
				// Scales the thumbnail's share of the canvas up to the document size; a 400-wide
				// thumbnail on a 1000-wide canvas with a 2000-wide document renders at 800 pixels.
				Vector2 realSize = new Vector2 (
					docWidth * (thumbSize.x / canvasSize.x),
					docHeight * (thumbSize.y / canvasSize.y)
				);

				// The texture returned here now belongs to the item and is destroyed by
				// ReleaseElements after the page capture.
				boardItems [j].SetThumbnail (BoardManager.GenerateBoardImage (boards [boardCounter], (int)realSize.x, (int)realSize.y));
				
				//need to refresh black and white, it seems changing the
				//texture link only un-applies this effect
				boards [boardCounter].m_FieldModel.SetBlackAndWhite(boards [boardCounter].m_FieldModel.isBlackWhite);
				boardCounter++;
			}

			// Limits the export camera to a full-height strip at the left of the screen,
			// CAMERA_RECT_WIDTH wide.
			exportCamera.rect = new Rect (0.0f, 0.0f, CAMERA_RECT_WIDTH, 1.0f);
			yield return new WaitForEndOfFrame ();

			Debug.Break ();

			// The page is captured at the full document size set by QualityDefines.
			Texture2D pageTexture = BoardExportManager.GenerateScreenshotOfSpecificSize (exportCamera, docWidth, docHeight, true);
			yield return new WaitForEndOfFrame ();

			for (int j = 0; j < boardItems.Length; j++)
			{
				boardItems [j].ReleaseElements ();
			}

			string pagePath = path + " (" + i.ToString () + ")";
			if (asPdf)
			{
				// PDF pages are encoded as JPEG at the quality from QualityDefines and appended in
				// page order.
				byte[] bytesFromTexture = pageTexture.EncodeToJPG (QualityDefines.GetJPEGQuality ());
				pdfGenerator.addPageFromTexture (bytesFromTexture, pageTexture.width, pageTexture.height);
				bytesFromTexture = null;
			} else
			{
				DocumentExportManager.documentPaths [i] = BoardExportManager.StoreTexture (pageTexture, pagePath);
			}


			
			yield return new WaitForSeconds (2.0f);

			Resources.UnloadUnusedAssets ();
			yield return new WaitForEndOfFrame ();

			// Hidden again so the next page is captured alone.
			pages [i].gameObject.SetActive (false);
			
		}

		// The PDF is finished only after every page has been added, and its single recorded path
		// is the one given to Export.
		if (asPdf)
		{
			DocumentExportManager.documentPaths [0] = path;
			
			pdfGenerator.finishMultiPagePDF ();
		}

        DocumentExportManager.isAdjusting = false;

		// Field textures and black-and-white state were reapplied per board above; the current
		// board is refreshed once the export is over.
		BoardManager.RefreshCurrentBoard ();
	}

	private BoardDocumentPage InstantiatePage ()
	{
		BoardDocumentPage page = Instantiate (pagePrefab);
		page.GetComponent<RectTransform> ().SetParent (transform, false);
		return page;
	}

	/// <summary>
	/// Destroys every page, including hidden ones, together with the headers and frames parented to
	/// them, and drops the stored output paths, so read those paths before calling this.
	/// </summary>
	public void Clear ()
	{
		BoardDocumentPage[] pages = GetComponentsInChildren<BoardDocumentPage> (true);
		
		for (int i = pages.Length - 1; i >= 0; i--)
		{
			Destroy (pages [i].gameObject);
		}
		pages = null;

		DocumentExportManager.documentPaths = null;
	}

	/// <summary>
	/// The header is built under this object and moved onto a page by PositionElement; the project
	/// name goes to the first Text found in it.
	/// </summary>
	private RectTransform SetHeader (string projectName)
	{
		RectTransform header = Instantiate (documentHeaderPrefab);
		header.SetParent (transform, false);
		header.GetComponentInChildren<Text> ().text = projectName;
		
		DravatiaTextComponent[] fictComps = header.GetComponentsInChildren<DravatiaTextComponent> (true);
		
		for (int i = 0; i < fictComps.Length; i++)
		{
			fictComps [i].SetString ();
		}

		return header;
	}

	/// <summary>
	/// The header must have children named Name and Logo; text components are set up before those
	/// two are filled.
	/// </summary>
	private RectTransform SetTeam (Sprite teamLogo, string teamName)
	{
		RectTransform teamHeader = Instantiate (teamHeaderPrefab);
		teamHeader.SetParent (transform, false);
		
		DravatiaTextComponent[] fictComps = teamHeader.GetComponentsInChildren<DravatiaTextComponent> (true);
		
		for (int i = 0; i < fictComps.Length; i++)
		{
			fictComps [i].SetString ();
		}


		teamHeader.Find ("Name").GetComponent<Text> ().text = teamName;
		teamHeader.Find ("Logo").GetComponent<Image> ().sprite = teamLogo;

		return teamHeader;
	}

	/// <summary>
	/// Initialize runs before parenting so rectTransform is available; SetElements starts the notes
	/// adjustment, so the returned frame is still adjusting.
	/// </summary>
	private BoardDocumentItem SetBoard (BoardView board)
	{
		BoardDocumentItem boardFrame = Instantiate (boardFramePrefab);
		boardFrame.Initialize ();
		boardFrame.rectTransform.SetParent (transform, false);
		boardFrame.SetElements (board);

		return boardFrame;
	}
}
