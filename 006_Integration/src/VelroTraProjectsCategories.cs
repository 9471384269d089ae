/*
 * Serializable library data model: categories with per-language titles and projects with
 * per-language download details. Each category factory creates a single "en" language entry and an
 * empty project list, and leaves tags null. The "all" and "community" ids are fixed, while the
 * repository category takes its id and name from a PostCategoryDefinition. Projects also carry the
 * lock and link data that VelroTraProjectItem reads.
 */
using System;
using CsvHelper;
using System.Globalization;
using System.Collections.Generic;
using Integration.API;
using System.Security.Policy;

/*****
 * Estrutura de categoria e projetos
 */

[Serializable]
public class CategoryLanguage
{
	public string title;
	public string langCode;
}

[Serializable]
public class Category
{
	public string id;
	public List<string> tags;
	public List<CategoryLanguage> languages;
	public List<Project> projects;

	public static Category CreateDefaultCategory()
	{
		CategoryLanguage catLanguage = new CategoryLanguage();
		catLanguage.title = DravatiaText.FileDialog.ALL_PROJECTS_LABEL;
		catLanguage.langCode = "en";

		Category cat = new Category();
		// VelroTraProjectItem's category filter passes every project for this id, so the empty
		// project list hides nothing.
		cat.id = "all";
		cat.languages = new List<CategoryLanguage>();
		cat.languages.Add(catLanguage);
		cat.projects = new List<Project>();

		return cat;
	}

	public static Category CreateCategoryFromRepository(PostCategoryDefinition originalCategory)
	{
		CategoryLanguage catLanguage = new CategoryLanguage();
		catLanguage.title = originalCategory.Name;
		catLanguage.langCode = "en";

		Category cat = new Category();
		cat.id = originalCategory.CategoryId;
		cat.languages = new List<CategoryLanguage>();
		cat.languages.Add(catLanguage);
		cat.projects = new List<Project>();

		return cat;
	}

	public static Category CreateCommunityCategory()
	{
		CategoryLanguage catLanguage = new CategoryLanguage();

		catLanguage.title = "Community";
		catLanguage.langCode = "en";


		Category cat = new Category();
		// Unlike "all", this id gets no special handling from the category filter, so projects
		// pass only if added to its list.
		cat.id = "community";
		cat.languages = new List<CategoryLanguage>();
		
		cat.languages.Add(catLanguage);
		cat.projects = new List<Project>();

		return cat;
	}

}

[Serializable]
public class ProjectLanguage
{
	public string title;
	public string langCode;
	public string downloadUrl;
	public string thumbnailUrl;
	public int numberOfBoards;
}

[Serializable]
public class Project
{
	public string id;
	/// <summary>
	/// Excluded from serialization, so it is never written to or read from stored data.
	/// </summary>
	[NonSerialized]
	public String tpediaBundle;
	public List<string> tags;
	public List<ProjectLanguage> languages;
	/// <summary>
	/// Parsed with the invariant culture by VelroTraProjectItem.SetProject.
	/// </summary>
	public string date;
	public string author;
	public bool locked;
    public string lockedUrl;
    public string link;
	/// <summary>
	/// Integer ids; one match with the dialog's taxonomy filter is enough.
	/// </summary>
	public List<int> taxonomies;

	/// <summary>
	/// Hyphens become spaces, text is lowercased and split on single spaces, so "Rondo-4v2 Drill"
	/// gives "rondo", "4v2", "drill"; double spaces produce empty entries.
	/// </summary>
	public static string[] SplitTagsFromName(string name)
	{
		return name.Replace('-', ' ').ToLower(CultureInfo.InvariantCulture).Split(' ');
	}
}
