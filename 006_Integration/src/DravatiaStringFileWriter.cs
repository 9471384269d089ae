/*
 * Stores localized strings as plain text files under the project's Resources/String Files folder,
 * one file per language with one string per line, plus a _Languages.txt index whose lines pair a
 * language name with its file name. SaveStringFiles writes the index and then each language file;
 * GetLanguagesInFile reads the index back as pairs and ReadStringsFromAllFiles reads the listed
 * files' lines. Both readers create the folder when it is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class DravatiaStringFileWriter : MonoBehaviour
{
    const string STRING_FILES_FOLDER_PATH = "/Resources/String Files";
    const string FILE_EXTENSION = ".txt";
    const string LANGUAGES_FILE = "_Languages";

    public static string[][] GetLanguagesInFile()
    {
        var dataPath = Application.dataPath + STRING_FILES_FOLDER_PATH;

        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }

        var filePath = dataPath + "/" + LANGUAGES_FILE + FILE_EXTENSION;
        // Without an index file null is returned rather than an empty array.
        if (!File.Exists(filePath))
            return null;

        var content = File.ReadAllLines(filePath);
        List<string[]> languages = new List<string[]>();

        for (int i = 0; i < content.Length; i++)
        {
            // Each index line must contain a comma, since line[1] is read without a check; only
            // the first two fields are trimmed. Example: 'English, en' gives ['English', 'en'].
            var line = content[i].Split(',');
            line[0] = line[0].Trim();
            line[1] = line[1].Trim();

            languages.Add(line);

        }

        return languages.ToArray();
    }

    private static string GetStringFilesDirectoryPath()
    {
        var dataPath = Application.dataPath + STRING_FILES_FOLDER_PATH;

        if (!Directory.Exists(dataPath))
        {
            Directory.CreateDirectory(dataPath);
        }

        return dataPath + "/";
    }

    /// <summary>
    /// Results follow fileNames order; a missing file makes File.ReadAllLines throw.
    /// </summary>
    public static string[][] ReadStringsFromAllFiles(string[] fileNames)
    {
        List<string[]> fileStrings = new List<string[]>();
        var directoryPath = GetStringFilesDirectoryPath();
        for (int i = 0; i < fileNames.Length; i++)
        {
            var filePath = directoryPath + fileNames[i] + FILE_EXTENSION;
            fileStrings.Add(GetStringsFromFile(filePath));

        }

        return fileStrings.ToArray();
    }

    private static string[] GetStringsFromFile(string filePath)
    {
        return File.ReadAllLines(filePath);
    }

    /// <summary>
    /// fileStrings[i] is written to the file named languageFileNames[i]; languages and
    /// languageFileNames must line up and hold at least one item.
    /// </summary>
    public static void SaveStringFiles(string[] languages, string[] languageFileNames, string[][] fileStrings)
    {
        SaveLanguagesFile(languages, languageFileNames);
        var directoryPath = GetStringFilesDirectoryPath();
        for (int i = 0; i < fileStrings.Length; i++)
        {
            var fileContent = "";
            for (int j = 0; j < fileStrings[i].Length; j++)
            {
                if (!string.IsNullOrEmpty(fileContent))
                {
                    fileContent += "\n";
                }

                // Null or empty strings become " ", in the caller's array too. This keeps
                // fileContent non-empty after the first item, so the check above puts "\n" between
                // every pair and line numbers keep matching string indices.
                if (string.IsNullOrEmpty(fileStrings[i][j]))
                {
                    fileStrings[i][j] = " ";
                }

                fileContent += fileStrings[i][j];
            }

            var filePath = directoryPath + languageFileNames[i] + FILE_EXTENSION;
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            File.WriteAllText(filePath, fileContent, Encoding.UTF8);
        }
    }

    private static void SaveLanguagesFile(string[] languages, string[] languageFileNames)
    {
        var filePath = GetStringFilesDirectoryPath() + LANGUAGES_FILE + FILE_EXTENSION;

        // Lines are 'language,fileName' joined with "\n" and no trailing newline, e.g. English/en
        // and Spanish/es give 'English,en\nSpanish,es'.
        string fileContent = languages[0] + "," + languageFileNames[0] + (languages.Length > 1 ? "\n" : "");
        for (int i = 1; i < languages.Length; i++)
        {
            fileContent = fileContent + languages[i] + "," + languageFileNames[i];
            if (i < languages.Length - 1)
                fileContent += "\n";
        }

        File.WriteAllText(filePath, fileContent);
    }
}
