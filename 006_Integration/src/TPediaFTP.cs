/*
 * Uploads a queue of local files over FTP into a new folder on the server of the selected profile,
 * reporting to a delegate as it goes. A coroutine started on Main.Instance first creates the
 * folder, then takes one path at a time from the queue, reads the whole file into memory, writes
 * it to the server and checks the reply. Callers must set the profile before Start, may call
 * AddFile before or after it, and call Finish once nothing more will be queued. A failed file goes
 * back on the queue until three failures in total stop the job, delete the folder and report the
 * error.
 */
using System;
using System.IO;
using System.Collections;
using System.Net;
using System.Collections.Generic;
using UnityEngine;

public class TPediaFTP
{
    /// <summary>
    /// This count applies to the whole upload, not to each file, so three failures spread over
    /// different files also stop the job.
    /// </summary>
    private static int MAX_FAILURES = 3;

    private static string BASE_FTP_URL = "ftp://";

    /// <summary>
    /// These credentials are used only when deleting the folder; creating it and uploading use the
    /// profile's own account.
    /// </summary>
    private static string FTP_ACCOUNT = "FTP_ACCOUNT_PLACEHOLDER";
    private static string FTP_PWD = "FTP_PASSWORD_PLACEHOLDER";

    private bool m_Finish = false;
    private bool m_Cancel = false;
    private bool m_Started = false;

    /// <summary>
    /// Together with the retry loop inside each upload, a file can be tried many times before this
    /// counter moves, since it only grows once per finished attempt at a file.
    /// </summary>
    private int failures = 0; // Number of failed sent attempts made for the entire upload

    private TPediaDelegate callerDelegate;

    /// <summary>
    /// A path moves from the queue to the sending list to the sent list; a failed path leaves the
    /// sending list and returns to the end of the queue.
    /// </summary>
    private List<string> filesOnQueue = new List<string>();
    private List<string> filesSending = new List<string>();
    private List<string> filesSent = new List<string>();

    public string baseFolder;
    public string finalUrl;
    public int totalFiles;
    public int filesUploaded;

    /// <summary>
    /// The task reads this as soon as it runs, so it must be set before Start, or the first access
    /// inside the task's try block throws and is reported as a failure.
    /// </summary>
    TPediaSettings.TPediaProfile selectedProfile;

    #region Delegate
    public void SetTPediaProfile(TPediaSettings.TPediaProfile aProfile)
    {
        selectedProfile = aProfile;
    }
    #endregion

    public TPediaFTP(string a_baseFolder, TPediaDelegate tpediaDelegate)
    {
        baseFolder = a_baseFolder;
        callerDelegate = tpediaDelegate;
    }

    /// <summary>
    /// Sent files don't count here; the job is done once nothing is waiting or in flight.
    /// </summary>
    public bool IsJobDone()
    {
        return filesOnQueue.Count == 0 && filesSending.Count == 0;
    }

    /// <summary>
    /// Only the queue is checked for duplicates, so a path that is being sent or was already sent
    /// can be queued again and counted again.
    /// </summary>
    public void AddFile(string path)
    {
        LogUtils.Log("Added to Queue: " + path);


        if (!filesOnQueue.Contains(path))
        {
            filesOnQueue.Add(path);
            totalFiles++;
        }
    }

    /// <summary>
    /// Later calls do nothing, so only one upload loop ever runs for this object.
    /// </summary>
    public void Start()
    {
        if (!m_Started)
        {
            m_Started = true;
            Main.Instance.StartCoroutine(task());
        }
    }

    /// <summary>
    /// The loop keeps sending whatever is still queued and only stops when it finds the queue empty
    /// with this flag set.
    /// </summary>
    public void Finish()
    {
        m_Finish = true;
    }

    /// <summary>
    /// finalUrl is only filled in by the task, so this works only after the folder step has run; a
    /// file at "C:/a/b.png" goes to finalUrl + "/b.png".
    /// </summary>
    private FtpWebRequest GetUploadRequest(string path)
    {
        FtpWebRequest webRequest = (FtpWebRequest)WebRequest.Create(finalUrl + "/" + Path.GetFileName(path));
        LogUtils.Log("FTP Upload file to: " + webRequest.RequestUri);
        webRequest.Method = WebRequestMethods.Ftp.UploadFile;
        webRequest.UseBinary = true;
        webRequest.Credentials = new NetworkCredential(selectedProfile.GetFTPAccount(), selectedProfile.GetFTPPwd());
        return webRequest;
    }
    
    private IEnumerator task()
    {
        LogUtils.Log("Service Started");

        try
        {
            
            string tpediaSettingsProfilePath = selectedProfile.GetPostURL();
            finalUrl = BASE_FTP_URL + tpediaSettingsProfilePath + "/" + baseFolder;

            FtpWebRequest webRequest = (FtpWebRequest)WebRequest.Create(finalUrl);
            LogUtils.Log("FTP Make Dir: " + webRequest.RequestUri);
            webRequest.Method = WebRequestMethods.Ftp.MakeDirectory;
            webRequest.UseBinary = true;
            webRequest.Credentials = new NetworkCredential(selectedProfile.GetFTPAccount(), selectedProfile.GetFTPPwd());
            // This call blocks the coroutine, and with it the frame, until the server answers the
            // request to create the folder.
            FtpWebResponse response = (FtpWebResponse)webRequest.GetResponse();

            if (FtpIsSuccessCode(response.StatusCode))
            {
                LogUtils.Log("Folder Created");
                response.Close();
            }
            else
            {
                LogUtils.Log("Folder Failed");
                failed(response.StatusDescription);
                response.Close();
                // Ending here skips the code after the loop, so the delegate gets OnFailed but no
                // OnFinished.
                yield break;
            }
        }
        catch (Exception e)
        {
            failed(e.Message);
            yield break;
        }

       
        LogUtils.Log("Entering Loop");
        while (!m_Cancel)
        {
            if (filesOnQueue.Count > 0)
            {
                // FILE Specific
                bool success = true;
                string errorMsg = null;

                // The path stays in the sending list until the server's reply is known, which
                // keeps IsJobDone false while the file is in flight.
                string path = filesOnQueue[0];
                filesOnQueue.RemoveAt(0);
                filesSending.Add(path);

                FileStream fread = null;
                Stream writer = null;
                FtpWebRequest request = null;

                byte[] chunk;

                try
                {

                    FileInfo info = new FileInfo(path);         
                    // The buffer holds the whole file, so memory use grows with the largest file
                    // queued.
                    chunk = new byte[info.Length];

                }
                catch (Exception e)
                {
                    LogUtils.Log("Exception: " + e.Message);
                    failed("Exception: " + e.Message);
                    // Break, unlike the earlier yield break, falls through to the code after the
                    // loop, so OnFinished follows OnFailed.
                    break;
                }

                bool reading = true;
                bool writing = true;


                LogUtils.Log("Sending File: " + path);

                // Start Read File Content
                try
                {
                    LogUtils.Log("Reading file content");
                    fread = new FileStream(path, FileMode.Open);
                    // The callback runs on another thread; the coroutine only polls the reading
                    // flag, so the flag must be cleared even if EndRead then throws.
                    fread.BeginRead(chunk, 0, chunk.Length, (IAsyncResult ar) =>
                    {
                        
                        reading = false;
                        fread.EndRead(ar);

                    }, null);
                }
                catch (Exception e)
                {
                    LogUtils.Log("Failed Reading file: " + e.Message);
                    reading = false;
                    errorMsg = e.Message;
                    success = false;
                }

                // Wait Read file Content
                while (reading)
                {
                    // Polling every half second means each file waits at least that long even when
                    // the read finishes at once.
                    yield return new WaitForSeconds(0.5f);
                }

                if (success)
                {

                    // WRITE File Content
                    bool moveOn = false;
                    // Attempts are counted both when creating the request throws and when the
                    // async write fails; the fifth failure ends the retries for this file.
                    int tries = 0;
                    while (!moveOn)
                    {
                        writing = true;

                        try
                        {
                            LogUtils.Log("Sending file - Attempt: " + tries);
                            request = GetUploadRequest(path);
                            writer = request.GetRequestStream();
                            // A new request is made on each attempt because an FTP request can
                            // send its body only once.
                            writer.BeginWrite(chunk, 0, chunk.Length, (IAsyncResult ar) =>
                            {

                                try
                                {
                                    writer.EndWrite(ar);
                                    writer.Close();

                                    moveOn = true;
                                }
                                catch (Exception e)
                                {
                                    tries++;
                                    if (tries >= 5)
                                    {
                                        errorMsg = e.Message;
                                        success = false;
                                        moveOn = true;
                                    }
                                }
                                finally
                                {
                                    writing = false;
                                }
                            }, null);
                            


                        }
                        catch (Exception e)
                        {
                            tries++;
                            LogUtils.Log("Failed sending file: " + e.Message + " - Attempts: " + tries);
                            writing = false;
                            if (tries >= 5)
                            {
                                LogUtils.Log("Max attempts reached");
                                errorMsg = e.Message;
                                success = false;
                                moveOn = true;
                            }
                            // Continue starts the next attempt straight away, without waiting for
                            // a write that was never started.
                            continue;
                        }

                        // We can't use a while loop here as it breaks the loop
                        // Therefore we use a continue directive
                        // To ensure infinite loops dont happen, we add tries to track number of attempts
                        while(writing)
                            yield return new WaitForSeconds(0.5f);


                    }

                }

                // Close the stream
                try
                {
                    // Either stream may be null if opening it failed, so errors from closing are
                    // ignored.
                    fread.Close();
                }
                catch
                {

                }
                try
                {
                    writer.Close();
                }
                catch
                {

                }

                FtpWebResponse response = null;
                if (success)
                {
                    try
                    {
                        // Asking for the response only after the upload stream is closed gets the
                        // server's final status for the transfer.
                        response = (FtpWebResponse)request.GetResponse();
                    }
                    catch (Exception e)
                    {
                        errorMsg = e.Message;
                        success = false;
                    }
                }
                if (success)
                {
                    if (FtpIsSuccessCode(response.StatusCode))
                    {

                        LogUtils.Log("File sent");
                        filesUploaded++;
                        // The progress event always carries -1 as its percentage; only the file
                        // counts are real.
                        progress(filesUploaded, totalFiles);

                        filesSending.Remove(path);
                        filesSent.Add(path);
                        response.Close();
                    }
                    else
                    {

                        LogUtils.Log("File failed: " + response.StatusCode);

                        failures++;
                        if (failures >= MAX_FAILURES)
                        {
                            failed(response.StatusDescription);
                        }
                        else
                        {

                            filesSending.Remove(path);
                            // AddFile adds one back, so this keeps totalFiles unchanged when the
                            // same file is queued again.
                            totalFiles--;
                            AddFile(path);
                        }

                        response.Close();
                        // Stopping here skips OnFinished, as with the folder step, after OnFailed
                        // has been called.
                        if (failures >= MAX_FAILURES) yield break;
                    }
                }
                else
                {
                    LogUtils.Log("File failed");
                    failures++;
                    if (failures >= MAX_FAILURES)
                    {
                        failed(errorMsg);
                        // A read or write error uses break, so OnFinished still runs after
                        // OnFailed.
                        break;
                    }
                    else
                    {
                        filesSending.Remove(path);
                        AddFile(path);
                    }
                }
                errorMsg = null;

            }
            else
            {
                if (m_Finish) break;

                // With an empty queue and no Finish yet, the loop waits one second before checking
                // for new files.
                yield return new WaitForSeconds(1);
            }

        }
        // Cancelling removes the folder and anything already uploaded before reporting a cancelled
        // finish.
        if (m_Cancel)
        {
            deleteCreatedFolder();
        }

        if (callerDelegate != null) callerDelegate.OnFinished(m_Cancel);
        LogUtils.Flush();


    }

    #region Delegate Methods

    /// <summary>
    /// Every failure report deletes the server folder first, so files already uploaded are removed
    /// too.
    /// </summary>
    private void failed(string response)
    {
        LogUtils.Log("Failed: " + response);
        deleteCreatedFolder();
        callerDelegate.OnFailed(response);
    }

    private void progress(int filesUploaded, int total)
    {
        callerDelegate.OnProgress(filesUploaded, total, -1.0f);
    }
    #endregion

    private bool FtpIsSuccessCode(FtpStatusCode code)
    {
        // Treats any code from 150 to 257 as success, for example 150 (data connection opening),
        // 226 (transfer complete) and 257 (directory created).
        return (int)code >= 150 && (int)code <= 257;
    }

    private void deleteCreatedFolder()
    {
        try
        {
            LogUtils.Log("Deleting folder on ftp");
            // Errors are swallowed, so a failed cleanup never replaces the failure or finish that
            // is being reported.
            DeleteFtpDirectory(finalUrl + "/", new NetworkCredential(FTP_ACCOUNT, FTP_PWD));
        }
        catch
        {
        }
    }

    /// <summary>
    /// Lists the folder, deletes each file, recurses into each subfolder and then asks the server
    /// to remove the folder itself.
    /// </summary>
    private static void DeleteFtpDirectory(string url, NetworkCredential credentials)
    {

        FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
        request.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
        request.Credentials = credentials;

        List<string> lines = new List<string>();

        using (FtpWebResponse listResponse = (FtpWebResponse)request.GetResponse())
        using (Stream listStream = listResponse.GetResponseStream())
        using (StreamReader listReader = new StreamReader(listStream))
        {
            while (!listReader.EndOfStream)
            {
                lines.Add(listReader.ReadLine());
            }
        }

        foreach (string line in lines)
        {
            // The listing is read as Unix-style lines split into at most nine fields, so the ninth
            // field holds the rest of the line and a name with spaces stays whole.
            string[] tokens = line.Split(new[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
            string name = tokens[8];
            string permissions = tokens[0];

            string fileUrl = url + name;
            // A leading "d" in the permission field marks a subfolder, which is emptied by the
            // same method before it is removed.
            if (permissions[0] == 'd')
            {
                DeleteFtpDirectory(fileUrl + "/", credentials);
            }
            else
            {
                FtpWebRequest deleteRequest = (FtpWebRequest)WebRequest.Create(fileUrl);
                deleteRequest.Method = WebRequestMethods.Ftp.DeleteFile;
                deleteRequest.Credentials = credentials;

                // File deletions are only started here, without waiting, so the folder removal
                // below may reach the server before they finish.
                deleteRequest.BeginGetResponse(
                    (IAsyncResult ar) =>
                    {

                    }, null);

                // Ignore response
            }
        }

        FtpWebRequest removeDir = (FtpWebRequest)WebRequest.Create(url);
        removeDir.Method = WebRequestMethods.Ftp.RemoveDirectory;
        removeDir.Credentials = credentials;

        removeDir.BeginGetResponse(
                (IAsyncResult ar) =>
                {

                }, null);

        // Ignore response
    }
}
