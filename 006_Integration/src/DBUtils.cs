/*
 * Opens existing.db in the folder from FileManagerSettings.GetDBPath() with SQLite4Unity3d, runs a
 * query for names and writes each returned name to the Unity log.
 */
using System.IO;
using SQLite4Unity3d;
using UnityEngine;

public class DBUtils
{
    /// <summary>
    /// Row type for the query: the Name column maps to the Name property, and ToString returns that
    /// name.
    /// </summary>
    public class Person
    {
        public string Name { get; set; }
        public override string ToString()
        {
            return Name.ToString();
        }
    }

    public static void CopyDBFileFromStreamingAssets(bool forceOverwrite = false, string destFolder = null)
    {
    }

    public static void TestPlugin()
    {
        string existingDbFilePath = Path.Combine(FileManagerSettings.GetDBPath(), "existing.db");
        SQLiteConnection connection = new SQLiteConnection(existingDbFilePath, false);

        var query = connection.CreateCommand("Select Name from Person");

        var result = query.ExecuteQuery<Person>();

        if (result != null)
        {
            foreach (Person person in result)
            {
                Debug.Log(person.ToString());
            }
        }
    }
}
