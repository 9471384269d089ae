/*
 * Single entry point for all document exports. Each static export method gets the scene instance,
 * hides all five exporter objects through Initialize, shows the one it needs, records it in
 * lastExportMode and starts that exporter's coroutine on this component. Exporters signal progress
 * through the static isAdjusting flag and return results through documentCamera or documentPaths,
 * which callers read once the flag clears. ClearLastExport then resets and hides whichever
 * exporter ran last.
 */
using UnityEngine;

public class DocumentExportManager : MonoBehaviour 
{
    private enum ExportModes { regular, boardVert, boardHor, playerRecord , boards, none}

	private static DocumentExportManager _instance;
	/// <summary>
	/// Found on first use among the children, active or not, of the object named UI.
	/// </summary>
	public static DocumentExportManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.Find ("UI").GetComponentInChildren<DocumentExportManager> (true);
			}
			return _instance;
		}
	}

	private RegularDocumentExport regularExport;
	private BoardVerticalDocumentExport boardVertExport;
	private BoardHorizontalDocumentExport boardHorExport;
	private RecordDocumentExport recordExport;
	private BoardDocumentExport boardExport;

	/// <summary>
	/// Static, so it decides which exporter ClearLastExport resets.
	/// </summary>
	private static ExportModes lastExportMode=ExportModes.none;

    /// <summary>
    /// Set true by an exporter while it lays out or captures, and false when it is done.
    /// </summary>
    public static bool isAdjusting;
	
	public static Camera documentCamera;

	/// <summary>
	/// Set by BoardDocumentExport to one PDF path or one image path per page, and nulled by its
	/// Clear.
	/// </summary>
	public static string[] documentPaths;


	/// <summary>
	/// Lookups happen only once, but every call hides all exporters, so starting an export also
	/// hides whatever the previous one left showing.
	/// </summary>
	public void Initialize ()
	{
		if (regularExport == null)
		{
			regularExport = GetComponentInChildren<RegularDocumentExport> (true);
		}

		if (boardVertExport == null)
		{
			boardVertExport = GetComponentInChildren<BoardVerticalDocumentExport> (true);
		}

		if (boardHorExport == null)
		{
			boardHorExport = GetComponentInChildren<BoardHorizontalDocumentExport> (true);
		}

		if (recordExport == null)
		{
			recordExport = GetComponentInChildren<RecordDocumentExport> (true);
		}

		if (boardExport == null)
		{
			boardExport = GetComponentInChildren<BoardDocumentExport> (true);
		}

		regularExport.gameObject.SetActive (false);
		boardVertExport.gameObject.SetActive (false);
		boardHorExport.gameObject.SetActive (false);
		recordExport.gameObject.SetActive (false);
		boardExport.gameObject.SetActive (false);
	}

	public static void ExportRegularDocument (Vector2 expectedScreenshotSize, BoardView board, string pageNumber="")
	{
		instance.Initialize ();

		lastExportMode = ExportModes.regular;

		instance.regularExport.gameObject.SetActive (true);
		instance.StartCoroutine (instance.regularExport.SetupExport (expectedScreenshotSize, board, pageNumber));
	}

	/// <summary>
	/// Needs an earlier ExportRegularDocument call, since only Initialize sets regularExport.
	/// </summary>
	public static Vector2 ExportRegularScreenshotGetScreenshotSizePercent ()
	{
		return instance.regularExport.GetFinalScreenshotSize ();
	}

	public static void ExportRegularSetFinakScreenshot (Texture2D screenshot)
	{
		instance.regularExport.SetFinalScreenshot (screenshot);
	}

	public static float GetRegularDocumentScreenshotWidthPercentage ()
	{
		return 0.828125f;
	}

	public static void ExportBoardDocumentVertical (BoardView boardView, TeamModel homeTeamModel, TeamModel awayTeamModel, Texture2D fieldScreenshot)
	{
		instance.Initialize ();

		lastExportMode = ExportModes.boardVert;

		instance.boardVertExport.gameObject.SetActive (true);
		instance.StartCoroutine (instance.boardVertExport.Export (boardView, homeTeamModel, awayTeamModel, fieldScreenshot));
	}

	public static void ExportBoardDocumentHorizontal (BoardView boardView, TeamModel homeTeamModel, TeamModel awayTeamModel, Texture2D fieldScreenshot)
	{
		instance.Initialize ();

		lastExportMode = ExportModes.boardHor;

		instance.boardHorExport.gameObject.SetActive (true);
		instance.StartCoroutine (instance.boardHorExport.Export (boardView, homeTeamModel, awayTeamModel, fieldScreenshot));
	}

	public static void ExportRecordDocument (TeamModel teamModel, string path, bool asPdf=false)
	{
		instance.Initialize ();

		lastExportMode = ExportModes.playerRecord;

		instance.recordExport.gameObject.SetActive (true);
		instance.StartCoroutine (instance.recordExport.Export (teamModel, path, asPdf));
	}

	public static void ExportBoardDocument(string projectName, int[] staticBoards, int[] animatedBoards, string path, bool asPdf)
	{
		instance.Initialize ();

		lastExportMode = ExportModes.boards;

		instance.boardExport.gameObject.SetActive (true);
		instance.StartCoroutine (instance.boardExport.Export (projectName, staticBoards, animatedBoards, path, asPdf));
	}
	
	public static void ClearLastExport ()
	{
		instance.InternalClearLastExport ();
	}

	/// <summary>
	/// A regular export, and a call made before any export, both reach the default case and clear
	/// the regular exporter.
	/// </summary>
	private void InternalClearLastExport ()
	{
		switch (lastExportMode)
		{
		case ExportModes.playerRecord:
			recordExport.Clear();
			recordExport.gameObject.SetActive(false);
			break;
		case ExportModes.boardVert:
			boardVertExport.Clear();
			boardVertExport.gameObject.SetActive(false);
			break;
		case ExportModes.boardHor:
			boardHorExport.Clear();
			boardHorExport.gameObject.SetActive(false);
			break;
		case ExportModes.boards:
			boardExport.Clear();
			boardExport.gameObject.SetActive(false);
			break;
        default:
			regularExport.Clear();
			regularExport.gameObject.SetActive(false);
			break;
        }
	}
}
