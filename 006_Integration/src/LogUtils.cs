/*
 * Appends timestamped lines to a text file under FileManagerSettings.GetApplicationSettingsPath().
 * The file is opened lazily on the first Log, and each line is flushed right after it is written.
 * Write errors are swallowed. Close releases the file, and a later Log opens a new one.
 */
using UnityEngine;
using System;
using System.IO;

public class LogUtils {

	private static StreamWriter logWriter;

    /// <summary>
    /// Tries log.txt, then log1.txt through log99.txt, and keeps the first file it can open for
    /// overwrite. If all 100 attempts fail, logWriter stays null and Log writes nothing.
    /// </summary>
    private static void InitWriter()
    {
        if(logWriter == null)
        {
        	int i = 0;
        	bool found = false;
        	while(!found && i < 100)
        	{
	        	try
	        	{
	        		logWriter = new StreamWriter(FileManagerSettings.GetApplicationSettingsPath() + "/log" + (i == 0 ? "" : i.ToString ()) + ".txt", false);
		            found = true;
	        	}
	        	catch(Exception e)
	        	{
	        		Debug.Log(e.Message);
	        	}
	            i++;
            }
        }
    }

    public static void Flush()
    {
        Log("Flush");
        try
        {
            logWriter.Flush();
        }
        catch
        {
        }
    }

    public static void LogEditor(string message)
    {

    }

    public static void Log(string message, bool unityLogToo = false)
    {
    	// The invariant culture's long time pattern keeps the prefix format the same whatever the
    	// device locale.
    	string log = DateTime.Now.ToString("T", System.Globalization.CultureInfo.InvariantCulture) + ": ";
        if (unityLogToo)
            Debug.Log(log + message);
        InitWriter();
        try
        {
            logWriter.WriteLine(log + message);
            logWriter.Flush();
        }
        catch
        {
        }
    }

    public static void Close()
    {
        if(logWriter != null)
        {
            try
            {
                Flush();
                logWriter.Close();
            }
            catch
            {
            }
        }
        logWriter = null;
    }

}
