/*
 * Launches the external video analysis tool for the current board and keeps the UI blocked while
 * it runs. RunVideoAnalysis builds the command line from the board path, screen size, system
 * language and user id. It captures the main-thread synchronization context, starts the process
 * and blocks activity. When the process exits, VideoAnalysisExitedCallback lifts the block through
 * that captured context.
 */
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using AssemblyCSharp;
using Random = UnityEngine.Random;

public class VideoAnalysis
{
  /// <summary>
  /// Main-thread context captured just before the process starts; the Exited event is raised on a
  /// pool thread, so the callback posts the unblock back through this context.
  /// </summary>
  private static System.Threading.SynchronizationContext s_MainContext;

  //-------------------------------------------------------------------------
  public static void RunVideoAnalysis()
  {
    string fileName = FileManagerSettings.GetApplicationPath() + @"\videoAnalysis.exe";

    string boardFolder = Path.GetDirectoryName(BoardManager.m_CurrentBoardFile);
    string boardName = "";
    string videoProjectsPath = FileManagerSettings.GetWindowsRootPath() + @"/Data/Videos";
    int widthScreen = Screen.width;
    int heightScreen = Screen.height;
    string languageID =  "English";
    string userGuid = UserSettings.UserGuid;
    // Example: C:\Boards\match.sav becomes C:/Boards/match.sav, then match.sav, then match, if
    // SAVE_FILE_EXT is four characters long.
    boardName = BoardManager.m_CurrentBoardFile.Replace("\\", "/");
    boardName = boardName.Substring(boardName.LastIndexOf("/") + 1);
    boardName = boardName.Substring(0, boardName.Length - FileManagerSettings.SAVE_FILE_EXT.Length);

    if (String.IsNullOrEmpty(boardName))
    {
      return;
    }

		

    // Only these four system languages get their own id; any other language falls back to English.
    switch (Application.systemLanguage)
    {
      case SystemLanguage.Portuguese: 
	languageID = "Portuguese";
	break;
      case SystemLanguage.Spanish: 
	languageID = "Spanish";
        break;
      case SystemLanguage.Swedish: 
	languageID = "svSWE";
        break;
      case SystemLanguage.Chinese: 
	languageID = "chi";
        break;
      default: 
	languageID = "English";
        break;
    }
  
    ProcessStartInfo info = new ProcessStartInfo(fileName)
    {
      Arguments = "\"" + boardFolder + "\" " + "\"" + boardName + "\" " + "\"" + videoProjectsPath + "\" " + widthScreen.ToString() + " "
      + heightScreen.ToString() + " " + languageID + " " + userGuid,
      CreateNoWindow = true,
      UseShellExecute = false,
      WindowStyle = ProcessWindowStyle.Normal
    };

    UnityEngine.Debug.Log(info.Arguments);

    Process p = new Process();
    p.StartInfo = info;
    try
    {
      p.EnableRaisingEvents = true;
      p.Exited += VideoAnalysisExitedCallback;
      s_MainContext = System.Threading.SynchronizationContext.Current;
      p.Start();

      // Blocking comes after Start, so a launch failure caught below never leaves the UI blocked.
      UIMaster.Instance.BlockActivity(true);
    }
  catch(Exception e)
  {
    UnityEngine.Debug.Log("Unable to run videoAnalysis: " + e.Message);

    }
  }

  public static void VideoAnalysisExitedCallback(System.Object sender, EventArgs e)
  {
    System.Threading.SynchronizationContext ctx = s_MainContext;
    if (ctx != null)
    {
      ctx.Post(_ => UIMaster.Instance.BlockActivity(false), null);
    }
    else
    {
      UIMaster.Instance.BlockActivity(false);
    }
  }
}
