using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Loads the language table (Resources/Dravatia/DravatiaJson) and fills localizedStrings, the flat
/// table DravatiaText reads by slot: entries ordered by category order, then by entry order.
/// </summary>
public static class DravatiaManager
{
    const string TABLE_RESOURCE = "Dravatia/DravatiaJson";

    public static string[] localizedStrings = new string[0];
    public static string[] availableLanguages = new string[0];
    public static event Action OnLanguageSet;

    static DravatiaJson table;
    static int currentLanguage = -1;

    static void LoadTable()
    {
        TextAsset json = Resources.Load<TextAsset>(TABLE_RESOURCE);
        if (json == null)
            throw new InvalidOperationException("Language table " + TABLE_RESOURCE + " not found");
        table = JsonUtility.FromJson<DravatiaJson>(Encoding.UTF8.GetString(json.bytes));
        availableLanguages = table.languages.Select(l => l.language).ToArray();
    }

    public static void Initialize(int languageIndex)
    {
        LoadTable();
        SetLanguage(languageIndex);
    }

    /// <summary>
    /// Until a language is set every text reads as empty. A table already loaded is kept.
    /// </summary>
    public static void InitializeEmpty()
    {
        if (table != null)
            return;
        LoadTable();
        localizedStrings = Enumerable.Repeat("", table.entries.Length).ToArray();
    }

    /// <summary>
    /// An index outside the table falls back to the first language. Returns whether it changed.
    /// </summary>
    public static bool SetLanguage(int languageIndex)
    {
        if (table == null)
            LoadTable();
        if (languageIndex < 0 || languageIndex >= table.languages.Length)
            languageIndex = 0;
        bool changed = languageIndex != currentLanguage;
        currentLanguage = languageIndex;

        var categoryOrder = table.categories.ToDictionary(c => c.guid, c => c.order);
        localizedStrings = table.entries.OrderBy(e => categoryOrder[e.categoryGuid]).ThenBy(e => e.GetFileOrder())
            .Select(e => e.localizedStrings[languageIndex]).ToArray();

        if (OnLanguageSet != null)
            OnLanguageSet();
        return changed;
    }

    public static bool SetLanguage(string language)
    {
        if (table == null)
            LoadTable();
        return SetLanguage(Array.IndexOf(availableLanguages, language));
    }

    public static int GetCurrentLanguageIndex()
    {
        return Math.Max(currentLanguage, 0);
    }

    public static string GetCurrentLanguage()
    {
        return currentLanguage < 0 ? "" : table.languages[currentLanguage].language;
    }

    public static string GetCurrentLanguageCode()
    {
        return currentLanguage < 0 ? "" : table.languages[currentLanguage].code;
    }

    /// <summary>
    /// The language's file name in the exported tables is its code, e.g. "en" or "ar".
    /// </summary>
    public static string GetCurrentLanguageFilename()
    {
        return GetCurrentLanguageCode();
    }

    /// <summary>
    /// Reads a DravatiaText property by name: className is "DravatiaText" (or empty) or one of its
    /// nested classes, e.g. ("Export", "VIDEO_SUCCESS_TEXT").
    /// </summary>
    public static string GetPropertyValue(string className, string propertyName)
    {
        Type type = string.IsNullOrEmpty(className) || className == typeof(DravatiaText).Name ? typeof(DravatiaText)
            : typeof(DravatiaText).GetNestedType(className.Split('.', '+').Last());
        PropertyInfo property = type == null ? null : type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Static);
        if (property == null)
        {
            Debug.LogError("[Dravatia] No text " + className + "." + propertyName);
            return "";
        }
        return (string)property.GetValue(null, null);
    }
}
