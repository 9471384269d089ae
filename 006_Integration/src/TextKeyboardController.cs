/*
 * Keeps a copy of the text being edited and, each frame while IsOpen reports an open keyboard,
 * applies typed input to the TextView chosen by Open. A lone backspace removes the last character,
 * other input is appended, and the whole string is written back. Leaving TEXT_MODE drops the view,
 * and Close clears both the view and the text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Forwards typed keyboard input to the text view being edited on the board.
/// </summary>
public class TextKeyboardController : MonoBehaviour
{
    public static TextKeyboardController Instance;
    public TouchScreenKeyboard keyboard;
    public TextView editingTextView;
    string currentText;

    /// <summary>
    /// A second instance destroys its whole game object, not just this component.
    /// </summary>
    public void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (IsOpen())
        {
            if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.TEXT_MODE)
            {
                editingTextView = null;
                return;
            }
            if (Input.inputString == "\b")
            {
                if (currentText.Length > 0)
                {
                    currentText = currentText.Substring(0, currentText.Length - 1);
                    editingTextView.SetText(currentText);
                }
            }
            else if (Input.inputString.Length > 0)
            {
                currentText += Input.inputString;
                editingTextView.SetText(currentText);
            }
        }
    }

    public void Open(TextView textView, string text, TouchScreenKeyboardType type, string placeholder = "")
    {
        editingTextView = textView;
        currentText = textView.GetText();
    }

    public void Close()
    {
        editingTextView = null;
        currentText = null;
    }

    public static bool IsOpen()
    {
        return false;
    }
}
