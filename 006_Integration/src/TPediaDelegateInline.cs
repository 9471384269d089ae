/*
 * Wraps four optional callbacks so that a caller can pass plain methods or lambdas where an upload
 * job expects an object that receives its events; each callback may be null, and then that event
 * is simply dropped.
 */
using UnityEngine;

public class TPediaDelegateInline : TPediaDelegate
{
    /// <summary>
    /// The four callbacks are stored once by the constructor and never replaced, so each event goes
    /// to the same handler for the life of the object.
    /// </summary>
    finished finishedAction;
    failed failedAction;
    fileSent fileSentAction;
    progress progressAction;

    public delegate void finished(bool cancelled);
    public delegate void failed(string message);
    public delegate void fileSent(string[] paths);
    public delegate void progress(int currentFile, int totalFiles, float percent);

    public TPediaDelegateInline(fileSent sentCallback, failed failedCallback, finished finishedCallback, progress progressCallback)
    {
        finishedAction = finishedCallback;
        failedAction = failedCallback;
        fileSentAction = sentCallback;
        progressAction = progressCallback;
    }

    #region TPediaDelegate methods
    public void OnAllFilesSent(string[] paths)
    {
        if (fileSentAction != null) fileSentAction(paths);
    }

    public void OnFailed(string message)
    {
        if (failedAction != null) failedAction(message);
    }

    public void OnFinished(bool cancelled)
    {
        if (finishedAction != null) finishedAction(cancelled);
    }

    /// <summary>
    /// The progress value is passed through unchanged, so a caller may receive a placeholder value,
    /// such as the -1 the uploader sends, and not a real percentage.
    /// </summary>
    public void OnProgress(int filesUploaded, int total, float progress)
    {
        if (progressAction != null) progressAction(filesUploaded, total, progress);
    }
    #endregion
}
