/*
 * Turns the in-memory localization model into a CSV file and rebuilds it from one. Export writes a
 * header of language names, then for each category in ascending order a ':' row followed by its
 * entries sorted by GetFileOrder, quoting fields as needed, and saves to
 * DravatiaSettings.ExportFileFullPath. Import first regroups physical lines into records with
 * ReadCsvRecords, reads languages from the header, then walks the records, switching categories on
 * ':' rows and consuming each entry's fields left to right through SplitOnComma and ParseQuoted,
 * which both shrink the same ref string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Converts between DravatiaJson and a CSV with one key column, one column per language, and ":Name"
/// rows that start each category.
/// </summary>
public class DravatiaExporter
{
	/// <summary>
	/// Sorts dravatiaJson.categories in place. Each entry must hold one localized string per
	/// language, in language order.
	/// </summary>
	public static void ExportFullCsv(DravatiaJson dravatiaJson)
	{
		var languagesCount = dravatiaJson.languages.Length;
		var entriesCount = dravatiaJson.entries.Length;
		var categoryCount = dravatiaJson.categories.Length;
		var currentIndex = 0;
		// The array holds one header row, one row per category and one per entry, so it is filled
		// exactly when every entry belongs to one of the listed categories.
		var lines = new string[entriesCount + categoryCount + 1];

		// Language names follow ", " separators, which is why import trims the start of each
		// header cell. Example: languages en and pt give "keys, en, pt".
		var headers = "keys, ";

		for (int i = 0; i < languagesCount; i++)
		{
			headers += dravatiaJson.languages[i].language;
			if (i < languagesCount - 1)
				headers += ", ";
		}
		lines[currentIndex++] = headers;

		// Ascending order decides the sequence of category blocks in the file; import gives
		// categories increasing order values as they appear, so a round trip keeps that sequence.
		Array.Sort(dravatiaJson.categories, (x, y) => { return x.order.CompareTo(y.order); });

		for (int ci = 0; ci < categoryCount; ci++)
		{
			lines[currentIndex++] = ":" + dravatiaJson.categories[ci].categoryName;
			// Entries are matched to the category by guid, not by name.
			var entriesForCategory = dravatiaJson.entries.Where(e => e.categoryGuid.Equals(dravatiaJson.categories[ci].guid)).ToArray();

			Array.Sort(entriesForCategory, (x, y) => { return x.GetFileOrder().CompareTo(y.GetFileOrder()); });

			for (int ei = 0; ei < entriesForCategory.Length; ei++)
			{
				DravatiaJsonEntry entry = entriesForCategory[ei];

				var line = entry.key + ",";

				for (int li = 0; li < languagesCount; li++)
				{
					// Quotes are doubled first, then the whole field is wrapped in quotes when the
					// original text holds a comma, quote or newline. Example: Say "hi" becomes
					// "Say ""hi""".
					var entryText = entry.localizedStrings[li].Replace("\"", "\"\"");

					if (entry.localizedStrings[li].Contains(",") || entry.localizedStrings[li].Contains("\"") || entry.localizedStrings[li].Contains("\n"))
					{
						entryText = "\"" + entryText + "\"";
					}
					// No comma follows the last language, so each row has one field more than
					// there are languages.
					if (li < languagesCount - 1)
						entryText += ",";

					line += entryText;
				}

				lines[currentIndex++] = line;
			}
		}
		// The folder is created on demand before writing; File.WriteAllLines replaces any earlier
		// export at the same path.
		string directoryPath = DravatiaSettings.ExportFolderFullPath;
		if (!Directory.Exists(directoryPath))
		{
			Directory.CreateDirectory(directoryPath);
		}

		string filePath = DravatiaSettings.ExportFileFullPath;
		File.WriteAllLines(filePath, lines, Encoding.UTF8);

		Debug.Log("[DravatiaEditor] Exported to " + filePath);
	}

	/// <summary>
	/// Logs an error and returns null when the import file is missing, empty or has no language
	/// columns; otherwise returns a new DravatiaJson built from the file's records.
	/// </summary>
	public static DravatiaJson ImportFullCsv()
	{
		string path = DravatiaSettings.ImportFileFullPath;

		if (!File.Exists(path))
		{
			Debug.LogError(String.Format("[Dravatia Editor] There is no import file. Place your file in the {0} folder and name it {1}.csv",
				DravatiaSettings.ImportFolderFullPath,
				DravatiaSettings.ImportFileName));
			return null;
		}

		var csvData = ReadCsvRecords(path);
		if (csvData == null || csvData.Length == 0)
		{
			Debug.LogError("[Dravatia Editor] The import file is empty");
			return null;
		}

		var dravatiaJson = new DravatiaJson();

		// The header is split on every comma without quote handling, so language names cannot
		// contain commas. Example: "keys, en, pt" gives 2 languages, en and pt, after TrimStart.
		var headers = csvData[0].Split(new char[] { ',' });
		var languagesCount = headers.Length - 1;
		if (languagesCount <= 0)
		{
			Debug.LogError("[Dravatia Editor] The import file does not have any languages. The columns should be \"keys,<language>,(...)\"");
			return null;
		}
		dravatiaJson.languages = new DravatiaJsonLanguage[languagesCount];

		for (int i = 1; i < headers.Length; ++i)
		{
			DravatiaJsonLanguage language = new DravatiaJsonLanguage();
			language.language = headers[i].TrimStart();
			dravatiaJson.languages[i - 1] = language;
		}

		List<DravatiaJsonCategory> categories = new List<DravatiaJsonCategory>();
		List<DravatiaJsonEntry> entries = new List<DravatiaJsonEntry>();
		// Entries that come before any ":" row go into the default DravatiaText category, which has
		// order 0.
		DravatiaJsonCategory currentCategory = new DravatiaJsonCategory();
		currentCategory.categoryName = "DravatiaText";
		currentCategory.guid = Guid.NewGuid().ToString();
		currentCategory.order = 0;
		categories.Insert(0, currentCategory);
		int fileOrderCount = 0;
		// Record 0 is the header, so the loop reads records 1 through Length - 1.
		for (int i = 0; i < csvData.Length - 1; ++i)
		{
			string line = csvData[i + 1];
			if (line.StartsWith(":"))
			{
				// The name runs from after ':' up to the first comma, or to the end of the line.
				// Example: ":Menu,," has its first comma at 5, giving Substring(1, 4) = Menu.
				int firstAppearance = line.IndexOf(",");
				string categoryName = line.Substring(1, firstAppearance >= 0 ? firstAppearance - 1 : (line.Length - 1));
				if (categoryName.Equals("General Strings"))
				{
					// "General Strings" is read as another name for the default DravatiaText
					// category.
					categoryName = "DravatiaText";
				}
				// A ':' row naming an existing category switches back to it instead of adding a
				// new one; names compare case-sensitively.
				var cat = categories.Find(c => c.categoryName.Equals(categoryName));

				if (cat != null)
				{
					currentCategory = cat;
				}
				else
				{
					if (!ValidateCategoryName(categoryName))
					{
						// The replacement name uses the category count before the new one is
						// added, e.g. with DravatiaText and one other category present it becomes
						// Category2.
						string fixedCategoryName = "Category" + categories.Count();
						Debug.LogError(string.Format("[DravatiaEditor] Invalid category name at line {0}: {1}.", i + 1, categoryName) +
							string.Format("\nConverting it to {0}.", fixedCategoryName)
							);
						categoryName = fixedCategoryName;
					}
					var newCat = new DravatiaJsonCategory();
					newCat.categoryName = categoryName;
					newCat.guid = Guid.NewGuid().ToString();
					// Orders follow appearance: the default is 0, the first new category 1, and so
					// on. The entry counter restarts only here, when a new category is created.
					newCat.order = categories.Count();
					fileOrderCount = 0;
					categories.Add(newCat);
					currentCategory = newCat;
				}
			}
			else
			{
				// The key is everything before the first comma and is never parsed as a quoted
				// field.
				var entryKey = SplitOnComma(ref line);
				var localizedStrings = new string[languagesCount];
				// Doubled quotes are collapsed in each field after the fields are split.
				for (int l = 0; l < languagesCount; ++l)
				{
					// Once the line is used up, remaining languages get " ", so short rows still
					// fill every slot.
					string entryString = String.IsNullOrEmpty(line) ? " " : line.StartsWith("\"") ? ParseQuoted(ref line) : SplitOnComma(ref line);
					// A null from ParseQuoted, for an unclosed or empty quoted field, is stored as
					// null.
					localizedStrings[l] = entryString != null ? entryString.Replace("\"\"", "\"") : null;
				}
				DravatiaJsonEntry entry = new DravatiaJsonEntry();
				entry.key = entryKey;
				entry.localizedStrings = localizedStrings;
				// Entry order counts entry rows since the counter was last reset at a new
				// category.
				entry.order = fileOrderCount++;
				entry.categoryGuid = currentCategory.guid;
				entries.Add(entry);
			}
		}

		dravatiaJson.categories = categories.ToArray();
		dravatiaJson.entries = entries.ToArray();

		return dravatiaJson;
	}

	/// <summary>
	/// Removes and returns the text before the first comma, leaving the rest in line. With no comma
	/// left it returns the whole remainder and sets line to null, so later reads see it as used up.
	/// An empty field before a comma comes back as " ".
	/// </summary>
	private static string SplitOnComma(ref string line)
	{
		if (line == null)
		{
			return null;
		}
		int nextComma = line.IndexOf(',');
		if (nextComma < 0)
		{
			string item = line;
			line = null;
			return item;
		}
		else
		{
			string item = line.Substring(0, nextComma);
			line = line.Substring(nextComma + 1);

			return item != "" ? item : " ";
		}
	}
	/// <summary>
	/// Reads one quoted field from the start of line and leaves line just after the closing quote
	/// and its comma, or null when the field ends the line. An unclosed field logs an error, sets
	/// line to null and returns null; an empty field also returns null.
	/// </summary>
	private static string ParseQuoted(ref string line)
	{
		if (line == null)
		{
			return null;
		}
		// Drops the opening quote; the loop then appends text chunk by chunk up to each next
		// quote.
		line = line.Substring(1);

		bool isEnd = false;
		string parsedString = "";

		while (!isEnd)
		{
			var possibleEndString = line.IndexOf("\"");
			if (possibleEndString < 0)
			{
				Debug.LogError("[Dravatia Editor] Could not find the \" to close the entry");
				line = null;
				return null;
			}
			if (possibleEndString == line.Length - 1)
			{
				parsedString += line.Substring(0, possibleEndString);
				line = null;

				isEnd = true;
			}
			else if (line[possibleEndString + 1].Equals('"'))
			{
				// A doubled quote is copied as both characters and scanning continues; the caller
				// collapses it later. Example: after the opening quote, 'a ""b",x' yields 'a ""b'
				// and leaves x.
				parsedString += line.Substring(0, possibleEndString + 2);
				line = line.Substring(possibleEndString + 2);
				isEnd = false;
			}
			else if (line[possibleEndString + 1].Equals(','))
			{
				parsedString += line.Substring(0, possibleEndString);
				// Skips the closing quote and the comma after it.
				line = line.Substring(possibleEndString + 2);

				isEnd = true;
			}
			else
			{
				// A lone quote followed by anything other than a quote or comma is kept as text
				// and scanning goes on.
				parsedString += line.Substring(0, possibleEndString + 1);
				line = line.Substring(possibleEndString + 1);
				isEnd = false;
			}
		}
		return parsedString != "" ? parsedString : null;
	}

	/// <summary>
	/// Rebuilds CSV records from physical lines, joining them with "\n" while the running quote
	/// count is odd, so a quoted field containing line breaks stays one record. A record still open
	/// at end of file is kept as it is.
	/// </summary>
	private static string[] ReadCsvRecords(string path)
	{
		var records = new List<string>();
		string pending = null;
		foreach (var rawLine in File.ReadAllLines(path, Encoding.UTF8))
		{
			pending = pending == null ? rawLine : pending + "\n" + rawLine;
			// Example: 'k,"one' has one quote and waits; adding 'two"' brings the count to two and
			// emits 'k,"one\ntwo"'.
			if (pending.Count(c => c == '"') % 2 == 0)
			{
				records.Add(pending);
				pending = null;
			}
		}
		if (pending != null)
		{
			records.Add(pending);
		}
		return records.ToArray();
	}

	/// <summary>
	/// A name of length n matches only when n consecutive characters, hence all of them, are ASCII
	/// letters, digits or underscores; for an empty name the pattern has zero repetitions and
	/// matches.
	/// </summary>
	private static bool ValidateCategoryName(string categoryName)
	{
		var length = categoryName.Length;
		return new System.Text.RegularExpressions.Regex("[a-zA-Z0-9_]{" + length + "}").IsMatch(categoryName);
	}
}
