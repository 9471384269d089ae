/*
 * Joins Application.dataPath with fixed Dravatia subfolders into absolute import and export paths,
 * which are rebuilt on each read.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Where DravatiaExporter reads its CSV import and writes its CSV export.
/// </summary>
public static class DravatiaSettings
{
    /// <summary>
    /// File name without its extension. ImportFileFullPath adds ".csv", so changing this field
    /// redirects the next import at once.
    /// </summary>
    public static string ImportFileName = "DravatiaImport";

    public static string ImportFolderFullPath
    {
        get { return Path.Combine(Application.dataPath, "Dravatia/Import"); }
    }

    public static string ImportFileFullPath
    {
        get { return Path.Combine(ImportFolderFullPath, ImportFileName + ".csv"); }
    }

    public static string ExportFolderFullPath
    {
        get { return Path.Combine(Application.dataPath, "Dravatia/Export"); }
    }

    public static string ExportFileFullPath
    {
        get { return Path.Combine(ExportFolderFullPath, "DravatiaExport.csv"); }
    }
}
