/*
 * Root serializable container for the project library: a version number plus categories, each
 * holding its projects. CreateSampleProject builds one hand-filled instance with version 1, a
 * single "general" category and one English project with four boards and four tags.
 */
using System;
using CsvHelper;
using System.Collections.Generic;
using Integration.API;

/*****
 * Lista de projetos para exibir na tela em formato de thumbnail
 */

[Serializable]
public class VelroTraProjects
{
	public Int32 version;
	public List<Category> categories;

	public static VelroTraProjects CreateSampleProject()
	{
		Project project = new Project();
		// The project id is the key VelroTraProjectItem uses to build the local download and
		// thumbnail paths.
		project.id = "rfef_possession_drills";

		project.languages = new List<ProjectLanguage>();
		ProjectLanguage lang = new ProjectLanguage();
		lang.downloadUrl = @"https://files.example/library/sample-possession-drills.pej2";
		// A count above zero makes the list entry show a board or team count instead of the
		// author.
		lang.numberOfBoards = 4;
		lang.langCode = "en";
		lang.thumbnailUrl = @"https://files.example/library/sample-possession-drills.jpg";
		project.languages.Add(lang);

		project.tags = new List<string>();
		project.tags.Add("drills");
		project.tags.Add("uefa");
		project.tags.Add("possession");
		project.tags.Add("spain");

		Category cat = new Category();
		cat.id = "general";
		CategoryLanguage catLanguage = new CategoryLanguage();
		catLanguage.langCode = "en";
		catLanguage.title = "Destaques";
		cat.tags = new List<string>();
		cat.languages = new List<CategoryLanguage>();
		cat.languages.Add(catLanguage);
		cat.projects = new List<Project>();
		cat.projects.Add(project);

		List<Category> defaultCategories = new List<Category>();
		defaultCategories.Add(cat);

		return new VelroTraProjects() { categories = defaultCategories, version = 1 };
	}

}
