/*
 * Appends messages as new lines to a UI Text on the same object, reached through a lazily cached
 * scene lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenDebugLog : MonoBehaviour {

    private static ScreenDebugLog _instance;

    public static ScreenDebugLog instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ScreenDebugLog>();
            }
            return _instance;
        }
    }

    Text text;
    void Awake()
    {
        text = GetComponent<Text>();
        text.text = "";
    }

    /// <summary>
    /// Needs an instance in the scene whose Awake has already run, since text is set there; each
    /// call also sets the colour to black.
    /// </summary>
    public static void Log(string log)
    {
        instance.text.text = instance.text.text + "\n" + log;
        instance.text.color = Color.black;
    }
}
