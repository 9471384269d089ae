/*
 * Reads and writes the static preference fields below as text, finding them by reflection.
 * LoadSettingsFromFile matches the name before each line's first '=' to a saved field and converts
 * the rest with FromText. SaveSettingsToFile writes every saved field that is not null through
 * ToText, so the two conversions have to stay inverse to each other. Until LoadSettingsFromFile
 * runs, each field holds its initializer's default.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The user's preferences. Every static field but a [NonSerialized] one is written to one "name=value"
/// line of the settings file in FileManagerSettings' settings folder; fields missing from the file keep
/// their defaults.
/// </summary>
public static class UserSettings
{
    public static string UserGuid;
    public static bool GuidIsNew { get; private set; }
    public static string UserAccount;
    public static int SettingsLanguage = 0;
    public static bool CollapsedWindow = false;
    public static bool SampleProjectsCopied = false;
    public static bool Tutorial3d = false;

    public static bool Realistic3D = true;
    public static bool ShowStand3D = true;
    public static bool ShowHomeTeamName3D = true;
    public static bool ShowHomeTeamNumber3D = true;
    public static bool ShowAwayTeamName3D = true;
    public static bool ShowAwayTeamNumber3D = true;
    public static bool HidePerspectiveGoals = false;
    public static float PlayerScale3D = 1f;
    public static bool useDifferentAppearenceForGoalkeeper = true;
    public static bool defineBallPossession = true;
    /// <summary>
    /// Loading replaces these arrays with one slot per ';'-separated part in the file, e.g.
    /// "1,0,0,1;;" gives three slots, the last two null.
    /// </summary>
    public static Color?[] customStadiumColors = new Color?[3];
    public static Color?[] customColors = new Color?[4];

    public static bool DashedPathForBalls = true;
    public static bool DefaultShowInkPath = true;
    public static bool ShownInkTeam1 = true;
    public static bool ShownInkTeam2 = true;
    public static bool ShownInkPathBall = true;
    public static int NumberOfInkPathFramesToShowPrevious = 1;
    public static int NumberOfInkPathFramesToShowAfter = 1;

    public static float PlayerScale = 1f;
    public static bool lockedScale = true;
    /// <summary>
    /// Saved too, since SavedFields takes non-public fields, but read only through Team2Scale while
    /// the scale is unlocked.
    /// </summary>
    static float team2Scale = 1f;
    static float itemScale = 1f;

    public static string TPediaUserAccount;
    // The login's token holds the password, so it is kept for this run only.
    [NonSerialized]
    public static string TPediaUserAccountToken;
    public static bool TPediaUserAccountValidated = false;
    public static string TPediaServerAddress = "";
    public static string TPediaServerSignal = "";
    public static string TPediaProjectsURL = "https://velrotra.example/wp-json/wp/v2/hubs";
    public static string TPediaServerFTPLogin = "";
    public static string TPediaServerFTPPWD = "";

    /// <summary>
    /// Holds the user's own choice; the property adds the licence lock on top of it.
    /// </summary>
    static bool showWatermark = true;

    /// <summary>
    /// The watermark stays while the WATERMARK feature is locked, whatever the file says. Setting
    /// it also shows or hides the field's watermark.
    /// </summary>
    public static bool ShowWatermark
    {
        get { return showWatermark || LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.WATERMARK) != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED; }
        set
        {
            showWatermark = value;
            GameObject watermark = FieldController.GetFieldWatermarkGameObject();
            // Uses the getter, so setting false while the feature is locked still leaves the
            // watermark shown.
            if (watermark != null)
                watermark.SetActive(ShowWatermark);
        }
    }

    /// <summary>
    /// E.g. locked with PlayerScale 1.3 gives 1.3 whatever team2Scale holds; unlocked it gives the
    /// stored value.
    /// </summary>
    public static float Team2Scale { get { return lockedScale ? PlayerScale : team2Scale; } }
    public static float ItemScale { get { return lockedScale ? PlayerScale : itemScale; } }

    public static float GetPlayerScaleMin()
    {
        return 0.5f;
    }

    public static float GetPlayerScaleDelta()
    {
        return 1f;
    }

    public static float GetPurePlayerScale()
    {
        return PlayerScale;
    }

    /// <summary>
    /// With the scale locked the team 2 and item scales follow the player scale (callers pass -1).
    /// </summary>
    public static void ChangePlayerSize(float playerScale, bool locked, float team2, float items)
    {
        PlayerScale = playerScale;
        lockedScale = locked;
        // While locked, the team 2 and item arguments are ignored, so -1 is never stored and the
        // earlier separate scales come back on unlocking.
        if (!locked)
        {
            team2Scale = team2;
            itemScale = items;
        }
    }

    public static void LogoutTpedia()
    {
        TPediaUserAccount = null;
        TPediaUserAccountToken = null;
        TPediaUserAccountValidated = false;
        SaveSettingsToFile();
    }

    static string SettingsFilePath
    {
        get { return FileManagerSettings.GetApplicationSettingsPath() + "UserSettings.txt"; }
    }

    static FieldInfo[] SavedFields
    {
        // Rebuilt on every read. Dropping names that begin with '<' leaves out auto-property
        // backing fields such as GuidIsNew's, so GuidIsNew is never saved and is worked out again
        // on each load.
        get { return typeof(UserSettings).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.Name.StartsWith("<") && !f.IsNotSerialized).ToArray(); }
    }

    /// <summary>
    /// A first start (no file, or a file without a guid) gets a new UserGuid and GuidIsNew.
    /// </summary>
    public static void LoadSettingsFromFile()
    {
        if (File.Exists(SettingsFilePath))
        {
            foreach (string line in File.ReadAllLines(SettingsFilePath))
            {
                // Only the first '=' splits the line, so a value may contain '='. A line with no
                // name before it, or a name that is not a saved field, is skipped.
                int separator = line.IndexOf('=');
                FieldInfo field = separator > 0 ? SavedFields.FirstOrDefault(f => f.Name == line.Substring(0, separator)) : null;
                if (field == null)
                    continue;
                // A value that fails to convert is logged, the field keeps its current value and
                // the remaining lines still load.
                try
                {
                    field.SetValue(null, FromText(field.FieldType, line.Substring(separator + 1)));
                }
                catch (Exception e)
                {
                    LogUtils.Log("Invalid setting " + line + ": " + e.Message, false);
                }
            }
        }

        // An empty guid counts as missing, the same as an absent line.
        GuidIsNew = string.IsNullOrEmpty(UserGuid);
        if (GuidIsNew)
        {
            UserGuid = Guid.NewGuid().ToString();
            // Saved straight away so the next start finds the same guid.
            SaveSettingsToFile();
        }
    }

    public static void SaveSettingsToFile()
    {
        try
        {
            // Null fields are left out, so on load they keep their defaults. A write error is only
            // logged; callers are not told.
            File.WriteAllLines(SettingsFilePath, SavedFields.Where(f => f.GetValue(null) != null).Select(f => f.Name + "=" + ToText(f.GetValue(null))).ToArray());
        }
        catch (Exception e)
        {
            LogUtils.Log("Failed to save user settings: " + e.Message, false);
        }
    }

    static string ToText(object value)
    {
        Color?[] colors = value as Color?[];
        if (colors != null)
            return string.Join(";", colors.Select(c => c.HasValue ? string.Join(",", new[] { c.Value.r, c.Value.g, c.Value.b, c.Value.a }.Select(v => v.ToString("R", CultureInfo.InvariantCulture)).ToArray()) : "").ToArray());
        // Strings are escaped, e.g. "a=b" becomes "a%3Db", so an '=' or a line break cannot break
        // the line format. Other values use the invariant culture, so 0.75 stays "0.75" whatever
        // the system locale.
        return value is string ? Uri.EscapeDataString((string)value) : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static object FromText(Type type, string text)
    {
        if (type == typeof(Color?[]))
        {
            return text.Split(';').Select(c =>
            {
                if (c == "")
                    return (Color?)null;
                // Needs four components per slot; fewer throw, and the loader's catch logs that
                // line.
                float[] v = c.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                return new Color(v[0], v[1], v[2], v[3]);
            }).ToArray();
        }
        return type == typeof(string) ? Uri.UnescapeDataString(text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
