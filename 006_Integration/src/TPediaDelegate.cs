/*
 * Callbacks that report file sending: progress as counts and a fraction, the list of sent paths,
 * failure, and whether the process finished or was cancelled.
 */
using UnityEngine;
using System.Runtime.InteropServices;//for dellimport

public interface TPediaDelegate {
	void OnAllFilesSent(string[] paths);
	void OnFailed(string response);
	void OnFinished(bool cancelled);
	void OnProgress(int uploaded, int total, float progress);
}
