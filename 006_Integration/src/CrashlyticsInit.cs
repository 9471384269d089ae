using Firebase;
using UnityEngine;

/// <summary>
/// isReady gates the Firebase analytics calls in GoogleAnalyticsHelper.LogEvent. It stays false
/// unless set elsewhere.
/// </summary>
public class CrashlyticsInit : MonoBehaviour
{
    public static bool isReady = false;

    // Start is called before the first frame update
    void Start()
    {
    }
}
