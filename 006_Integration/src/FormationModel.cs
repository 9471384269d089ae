/*
 * Loads the preset formations: a bundled resource is copied into a hidden projects folder and
 * opened as a board file, and each board becomes a FormationModel named after the board without
 * spaces, so "4 4 2" becomes "442". readFormationsFromFile replaces the static formationList on
 * every call.
 */
using System.Collections;
using System.IO;
using UnityEngine;

public class FormationModel
{
	public string formationName;

	public static ArrayList formationList { get; private set; }

	public BoardView boardToCopy { get; private set; }

	public FormationModel(BoardView board)
	{
		string boardName = board.m_BoardName;
		boardName = boardName.Replace(" ", "");
		formationName = boardName;
		boardToCopy = board;
	}

	public static void readFormationsFromFile()
	{
		ArrayList arrayList = new ArrayList();
		FileOpenManager.OpenBoardFile(CopyBasicFormationsFile(), arrayList, null, toList: true, out var _);
		formationList = new ArrayList();
		foreach (BoardView item in arrayList)
		{
			formationList.Add(new FormationModel(item));
		}
	}

	private static string CopyBasicFormationsFile()
	{
		string hiddenProjectsPath;
		string hiddenFolderName = ".HiddenProjects/";
		string oldHiddenFolderName = "HiddenProjects/";
		hiddenProjectsPath = FileManagerSettings.GetApplicationDefaultProjectsPath() + hiddenFolderName;
		string path = FileManagerSettings.GetApplicationDefaultProjectsPath() + oldHiddenFolderName;
		// Removes the folder stored under the old name without the leading dot; any failure is
		// ignored.
		try
		{
			if (Directory.Exists(path))
			{
				Directory.Delete(path, recursive: true);
			}
		}
		catch
		{
		}
		if (!Directory.Exists(hiddenProjectsPath))
		{
			Directory.CreateDirectory(hiddenProjectsPath);
		}
		string formationsFilePath = hiddenProjectsPath + "hidden_p_1.pej2";
		TextAsset textAsset = (TextAsset)Resources.Load("PreInstalledFiles/hidden_p_1");
		// A copy whose size differs from the bundled resource is deleted so the next step rewrites
		// it; a copy of the same size is kept.
		if (File.Exists(formationsFilePath) && new FileInfo(formationsFilePath).Length != textAsset.bytes.Length)
		{
			try
			{
				LogUtils.Log("Formations file deleted", false);
				File.Delete(formationsFilePath);
			}
			catch
			{
			}
		}
		if (!File.Exists(formationsFilePath))
		{
			FileStream fileStream = new FileStream(formationsFilePath, FileMode.Create, FileAccess.Write);
			fileStream.Write(textAsset.bytes, 0, textAsset.bytes.Length);
			fileStream.Close();
		}
		return formationsFilePath;
	}
}
