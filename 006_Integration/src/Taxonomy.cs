/*
 * Data types for a tree of categories and tags. Taxonomy entries link to their parent through a
 * text id. The serializable head and child records carry numeric ids instead. A collection indexes
 * loaded entries by numeric id and by text id, and keeps a list of roots.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class Taxonomy
{
	public int id;
	public string textId;
	public string tag;
	public string description;
	public string parentTextId;
	public string restBase;

	/// <summary>
	/// The parent, children and depth fields are skipped by JSON, so deserialized entries keep
	/// depth -1 and null links until code sets them.
	/// </summary>
	[JsonIgnore] public Taxonomy parent;
	[JsonIgnore] public List<Taxonomy> children;

	[JsonIgnore] public int depth = -1;
}

/// <summary>
/// https://wordpress.org/support/article/taxonomies/
/// https://developer.wordpress.org/rest-api/reference/categories/
/// https://developer.wordpress.org/rest-api/reference/tags/
/// </summary>
[Serializable]
public class TaxonomyHead
{
	public int id;
	public string slug;
	public string name;
	public string description;
	public string rest_base;
}

[Serializable]
public class TaxonomyChild
{
	public int id;
	public string slug;
	public string name;
	public string description;
	public int parent;
}

public class LoadedTaxonomyCollection
{
	private int loadedLanguage;

	public Dictionary<int, Taxonomy> m_MapIdToTaxonomy;
	public Dictionary<string, Taxonomy> m_MapNameIdToTaxonomy; //textualId
	public List<Taxonomy> m_RootElements;
}
