/*
 * Shows a localized string in a UI Text and adapts it for Arabic. SetString looks the string up by
 * class and property name, adds the append and prepend strings, and for the language file name
 * "ar" shapes it with ArabicFixer and moves the alignment to the right; for any other language it
 * restores the alignment remembered on the first call. Subscribing in Awake and unsubscribing in
 * OnDestroy ties the handler to the object's lifetime. The static Reverse helpers reverse runs of
 * Arabic characters within each line.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Fills a UI Text from a localized property and re-fills it whenever DravatiaManager raises
/// OnLanguageSet.
/// </summary>
public class DravatiaTextComponent : MonoBehaviour
{
    public string classToCall;
    public string propertyToCall;
    public string appendString;
    public string prependString;
    Text textComponent;

    /// <summary>
    /// Alignment from the first SetString call; isAnchorSet keeps later calls, which may follow a
    /// right-aligned Arabic pass, from overwriting it.
    /// </summary>
    TextAnchor originalAnchor;
    bool isAnchorSet;

    public void Awake()
    {
        DravatiaManager.OnLanguageSet += SetString;
    }

    public void OnDestroy()
    {
        DravatiaManager.OnLanguageSet -= SetString;
    }

    public void SetString()
    {
        textComponent = GetComponent<Text>();
        var origin = DravatiaManager.GetPropertyValue(classToCall, propertyToCall); 

        if (textComponent != null)
        {
            if (!isAnchorSet)
                originalAnchor = textComponent.alignment;
        }
        else
            Debug.Log("Falhou " + gameObject.name);
        
        if (!isAnchorSet)
        {
            originalAnchor = textComponent.alignment;
            isAnchorSet = true;
        }
            
        // Append is applied before prepend.
        origin = origin.DravatiaAppend(appendString);
        origin = origin.DravatiaPrepend(prependString);
        
        // The language file name is compared with "ar" ignoring case.
        if (DravatiaManager.GetCurrentLanguageFilename().Equals("ar", StringComparison.OrdinalIgnoreCase))
        {
            // TextAnchor values run from UpperLeft 0 to LowerRight 8 row by row, so the first test
            // is true for the upper row and the second for the lower row.
            bool isLeftAligned = textComponent.alignment <= TextAnchor.UpperRight;
            bool isRightAligned = textComponent.alignment >= TextAnchor.LowerLeft;

            textComponent.text = ArabicSupport.ArabicFixer.Fix(origin);

            // Centered anchors stay as they are; any other anchor moves to the right anchor of its
            // row, e.g. MiddleLeft becomes MiddleRight and LowerLeft becomes LowerRight.
            if ( textComponent.alignment != TextAnchor.MiddleCenter && textComponent.alignment != TextAnchor.UpperCenter && textComponent.alignment != TextAnchor.LowerCenter)
                textComponent.alignment = isLeftAligned ? TextAnchor.UpperRight : isRightAligned ? TextAnchor.LowerRight : TextAnchor.MiddleRight;

        }
        else
        {
            textComponent.text = origin;
            // Undoes any earlier right alignment when switching away from Arabic.
            textComponent.alignment = originalAnchor;
        }
    }
        
    /// <summary>
    /// Applies Convert to each line separately and rejoins the lines with "\n".
    /// </summary>
    public static string Reverse(string s)
    {
        var result = "";
        var lines = s.Split(new char[] { '\n' });
        for (var index = 0; index < lines.Length; index++)
        {
            result += Convert(lines[index]);
            if (index + 1 < lines.Length)
            {
                result += "\n";
            }
        }
        return result;
    }

    /// <summary>
    /// Non-Arabic characters keep their positions while each run of Arabic characters is reversed;
    /// a run closed by another character goes through Reverse, which for a run of Arabic characters
    /// ends in ReverseInternal. Example with Arabic letters a1 a2 followed by ' x': the run a1a2
    /// ends at the space and is emitted as a2a1, giving 'a2a1 x'.
    /// </summary>
    private static string Convert(string source)
    {
        var temp = string.Empty;
        var result = new StringBuilder();
        foreach (var c in source)
        {
            if (IsArabic(c))
            {
                temp += c.ToString();
            }
            else
            {
                if (temp != string.Empty)
                {
                    result.Append(Reverse(temp));
                }
                result.Append(c);
                temp = string.Empty;
            }
        }
        if (temp != string.Empty)
        {
            result.Append(ReverseInternal(temp));
        }
        return result.ToString();
    }

    private static string ReverseInternal(string source)
    {
        var charArray = source.ToCharArray();
        Array.Reverse(charArray);
        return new string(charArray);
    }

    /// <summary>
    /// Tests the UTF-16 code unit against four inclusive ranges; characters outside them,
    /// surrogates included, count as non-Arabic.
    /// </summary>
    private static bool IsArabic(char character)
    {
        if (character >= 0x0600 && character <= 0x6FF)
            return true;
        if (character >= 0x750 && character <= 0x77F)
            return true;
        if (character >= 0xFB50 && character <= 0xFC3F)
            return true;
        if (character >= 0xFE70 && character <= 0xFEFC)
            return true;

        return false;
    }
    

}
