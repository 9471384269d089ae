/*
 * Produces C# source text for a static accessor class and writes it into the project. WriteClass
 * makes sure the Dravatia folder exists, deletes any earlier file and writes what BuildString
 * returns. BuildString puts the properties of a DravatiaTextClass with an empty className straight
 * into the outer class and wraps the others in a nested class of that name; one counter numbers
 * properties across all classes in array order, so that order has to match the order of
 * DravatiaManager.localizedStrings.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Generates Assets/Dravatia/DravatiaText.cs. Each property returns DravatiaManager.localizedStrings
/// at a running index.
/// </summary>
public class DravatiaTextWriter : MonoBehaviour
{
    public const string CLASS_DIRECTORY = "/Dravatia";
    public const string CLASS_NAME = "DravatiaText";
    public const string EXTENSION = ".cs";

    public const string PROPERTY_ATTRIBUTES = "public static string ";
    public const string CLASS_ATTRIBUTES = "public class ";
    public const string PROPERTY_GET = "{ get { return DravatiaManager.localizedStrings[";
    public const string PROPERTY_SET = "]; } private set {}}";

    public const string SUMMARY_START = "///<summary> ";
    public const string SUMMARY_END = " </summary>";

    public static void WriteClass(DravatiaTextClass[] allClasses)
    {
        CreateDirectory();
        DestroyClass();

        File.WriteAllText(Application.dataPath + CLASS_DIRECTORY + "/" + CLASS_NAME + EXTENSION, BuildString(allClasses));
    }

    private static void CreateDirectory()
    {
        var dataPath = Application.dataPath + CLASS_DIRECTORY;

        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }
    }

    private static void DestroyClass()
    {
        string dataPath = Application.dataPath + CLASS_DIRECTORY + "/" + CLASS_NAME + EXTENSION;

        if (File.Exists(dataPath))
        {
            File.Delete(dataPath);
        }
    }

    private static string BuildString(DravatiaTextClass[] allClasses)
    {
        // Generated lines end with Environment.NewLine, so the file's line endings depend on the
        // platform that writes it.
        string td = Environment.NewLine;
        string ind = "\t";
        string s = CLASS_ATTRIBUTES + CLASS_NAME + td + "{" + td;
        string propertiesText = "";
        int count = 0;
        for (int c = 0; c < allClasses.Length; c++)
        {
            DravatiaTextClass currentClass = allClasses[c];
            bool isSubClass = !String.IsNullOrEmpty(currentClass.className);

            if (isSubClass)
            {
                if (currentClass.properties.Length > 0)
                {
                    string summaryText = "";
                    // A nested class's summary lists up to the first three entries of its
                    // properties, comma separated.
                    for (int i = 0; i < Mathf.Min(3, currentClass.properties.Length); ++i)
                    {
                        if (!String.IsNullOrEmpty(summaryText))
                        {
                            summaryText += ", ";
                        }
                        summaryText += currentClass.properties[i];
                    }

                    propertiesText += td + ind + SUMMARY_START + summaryText + SUMMARY_END;
                }

                propertiesText += td + ind + CLASS_ATTRIBUTES + currentClass.className + td + ind + "{" + td;
            }

            // Property lines get one tab in the outer class and two inside a nested class.
            string i2 = ind + (isSubClass ? ind : "");

            for (int i = 0; i < currentClass.properties.Length; ++i)
            {
                // Empty names emit nothing and use no index. Example: properties {x, "", y} give x
                // index 0 and y index 1, and the next class continues at 2. summaries needs an
                // entry at each position whose property is written.
                if (!String.IsNullOrEmpty(currentClass.properties[i]))
                {
                    propertiesText += i2 + SUMMARY_START + currentClass.summaries[i] + SUMMARY_END + td;
                    propertiesText += i2 + PROPERTY_ATTRIBUTES + currentClass.properties[i] + td;
                    propertiesText += i2 + ind + PROPERTY_GET + count + PROPERTY_SET + td;
                    ++count;
                }
            }

            if (isSubClass)
            {
                propertiesText += ind + "}" + td;
            }
        }
        return  s + propertiesText + "}";
    }

    /// <summary>
    /// Describes one generated class: an empty className means top level, and properties and
    /// summaries are parallel arrays.
    /// </summary>
    public class DravatiaTextClass
    {
        public string className;
        public string[] properties;
        public string[] summaries;
    }
}
