using System;

/// <summary>
/// The language table as it is stored in Resources and converted by DravatiaExporter: one entry
/// per text, holding one string per language in language order.
/// </summary>
[Serializable]
public class DravatiaJson
{
    public DravatiaJsonLanguage[] languages;
    public DravatiaJsonCategory[] categories;
    public DravatiaJsonEntry[] entries;
}

[Serializable]
public class DravatiaJsonLanguage
{
    public string language;
    public string code;
}

[Serializable]
public class DravatiaJsonCategory
{
    public string categoryName;
    public string guid;
    public int order;
}

[Serializable]
public class DravatiaJsonEntry
{
    public string key;
    public string[] localizedStrings;
    public string categoryGuid;
    public int order;

    public int GetFileOrder()
    {
        return order;
    }
}
