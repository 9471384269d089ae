/*
 * A Unity list entry that shows one library project and keeps its button, icons, thumbnail and
 * visibility in step with the owning dialog. SetProject fills the labels from the first language
 * entry and parses the date. It then calls UpdateDownloadedStatus, which looks for a saved copy
 * under the provider's save path, switches the button between open and download looks, and
 * refreshes the link and locked icons. UpdateVisibility reads the dialog's filter fields and hides
 * the entry unless all five filters pass. EnteredView and ExitedView swap the thumbnail between a
 * disk image (or a queued download) and the placeholder. SetProject must run before the filters,
 * view handlers or click handlers, since they all read project and provider.
 */
using System;
using CsvHelper;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

public class VelroTraProjectItem : MonoBehaviour
{
	/// <summary>
	/// Number of view exits, counted across all items on capable iOS devices, after which
	/// ExitedView calls Resources.UnloadUnusedAssets and resets the count.
	/// </summary>
	public const int INACTIVE_BUFFER_SIZE = 30;

	public VelroTraProjectsDialog projectsDialog;
	public Project project;
	public Sprite placeholderThumb;
	public GameObject content;
	public RectTransform rect;

	public Text nameText;
	public Text numberOfBoards;
	public Image thumb;
	public Button button;
	public Image progressBar;
	public bool hasDownloaded;
	public Sprite openButtonBackground;
	public Sprite downloadButtonBackground;
    public Image linkToTpedia;
    public Image lockedButton;


    static List<VelroTraProjectItem> downloadQueue;
	/// <summary>
	/// Static, so one counter is shared by every item.
	/// </summary>
	public static int inactiveLoadedSprites;

	/// <summary>
	/// Parsed in SetProject and compared with the dialog's date filter.
	/// </summary>
	private DateTime projectDate;

	public bool isInView = false;

	public Integration.API.IRepositoryProvider provider;

	/// <summary>
	/// A locked project that is not yet downloaded opens its locked URL instead of reaching the
	/// dialog; with a null lockedUrl the click does nothing.
	/// </summary>
	public void OpenButtonClicked()
	{

        if (project.locked && !hasDownloaded)
        {
            if (project.lockedUrl != null)
            {
                UIUtils.ShowWebPage(project.lockedUrl.Replace("#038;", "&"));
            }
            return;
        }

		projectsDialog.OpenButtonClicked(this);
    }

	/// <summary>
	/// Same lock rule as OpenButtonClicked. Otherwise ref=tp is appended with "&amp;" when the link
	/// already has "?", else with "?", so "page?a=1" becomes "page?a=1&amp;ref=tp". A null link
	/// does nothing.
	/// </summary>
	public void OpenLinkClicked()
	{
        if (project.locked && !hasDownloaded)
        {
            if (project.lockedUrl != null)
            {
                UIUtils.ShowWebPage(project.lockedUrl.Replace("#038;", "&"));
            }

            return;
        }

        if (project.link != null)
        {
            if (project.link.Contains("?"))
            {
                UIUtils.ShowWebPage(project.link.Replace("#038;", "&") + "&ref=tp");
            }
            else
            {
                UIUtils.ShowWebPage(project.link.Replace("#038;", "&") + "?ref=tp");
            }
        }
    }

	/// <summary>
	/// Requires a non-empty languages list and a date string that DateTime.Parse accepts, or this
	/// throws before any label changes.
	/// </summary>
	public void SetProject(Project newProject, Integration.API.IRepositoryProvider a_provider)
	{
		project = newProject;
		provider = a_provider;
		nameText.text = newProject.languages[0].title;
		projectDate = DateTime.Parse(project.date, CultureInfo.InvariantCulture);

		if (project.languages[0].numberOfBoards > 0)
		{
			// Takes the text from the last dot onward ("a/b.x" gives ".x") and compares it
			// case-sensitively with the team export extension; the URL must contain a dot.
			if(project.languages[0].downloadUrl.Substring(project.languages[0].downloadUrl.LastIndexOf("."))
				.Equals(StoredTeamsManager.m_FileExportExt))
			{
				numberOfBoards.text = DravatiaText.TEAMS_LABEL.DravatiaAppend(": ") + project.languages[0].numberOfBoards;
			}
			else
			{
				numberOfBoards.text = DravatiaText.NUMBER_OF_BOARDS_LABEL.DravatiaAppend(": ") + project.languages[0].numberOfBoards;
			}
		}
		else if (project.author != null)
		{
			numberOfBoards.text = project.author;
		}
		else
		{
			numberOfBoards.text = "";
		}

		UpdateDownloadedStatus();
	}

	private void UpdateIcons()
	{
        // The link icon needs a link and either an unlocked or an already downloaded project; the
        // locked icon shows exactly when the lock condition in the click handlers holds.
        linkToTpedia.gameObject.SetActive(project.link != null && (!project.locked || hasDownloaded));
        lockedButton.gameObject.SetActive(project.locked && !hasDownloaded);
    }

	public void EnteredView()
	{
		isInView = true;
		content.SetActive(true);
		SetThumbnail();
	}

	/// <summary>
	/// Putting back the placeholder drops this item's reference to the loaded sprite. The periodic
	/// unload can then reclaim it; the 30th counted exit triggers it and resets the count to 0.
	/// </summary>
	public void ExitedView()
	{
		isInView = false;
		thumb.sprite = placeholderThumb;
		content.SetActive(false);

		if (UIUtils.IsCapableiOSDevice())
		{
			inactiveLoadedSprites++;
			if (inactiveLoadedSprites >= INACTIVE_BUFFER_SIZE)
			{
				Resources.UnloadUnusedAssets();
				inactiveLoadedSprites = 0;
			}
		}
	}

	/// <summary>
	/// "&amp;=" evaluates every filter, even after one has failed.
	/// </summary>
	public void UpdateVisibility()
	{
		bool isVisible = PassDateFilter();
		isVisible &= PassDownloadFilter();
		isVisible &= PassCategoryFilter();
		isVisible &= PassSearchFilter();
		isVisible &= PassTaxonomyFilter();
		gameObject.SetActive(isVisible);
	}

	/// <summary>
	/// True when the first language's URL ends, ignoring case, with either the save or the team
	/// export extension. Any exception, such as null or empty languages or a null URL, gives false.
	/// </summary>
	public static bool Validxtension(Project project)
	{
		// Project with locked url will have a download URL with the app save extension as well
		// since the download will be of the .teams which will generate a .pej2 file
		try
		{
			String downloadURL = project.languages[0].downloadUrl;
			if (downloadURL.EndsWith(FileManagerSettings.SAVE_FILE_EXT, StringComparison.OrdinalIgnoreCase) ||
				downloadURL.EndsWith(StoredTeamsManager.m_FileExportExt, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		catch { }

		return false;
	}

	private bool PassDateFilter()
	{
		// Passes when the project date is on or after the filter date.
		return DateTime.Compare(projectsDialog.dateFilter, projectDate) <= 0;
	}

	private bool PassDownloadFilter()
	{
		// Same as: not downloaded-only, or downloaded.
		return (projectsDialog.downloadedOnlyFitler && hasDownloaded) || !projectsDialog.downloadedOnlyFitler;
	}

	private bool PassCategoryFilter()
	{
		// The "all" id passes every project; any other category must list this project's id.
		Category category = projectsDialog.categoryFilter;
		if (String.Equals(category.id, "all"))
		{
			return true;
		}
		else
		{
			for (int i = 0; i < category.projects.Count; i++)
			{
				if (String.Equals(category.projects[i].id, project.id))
				{
					return true;
				}
			}
		}

		return false;
	}

	private bool PassSearchFilter()
	{
		// Lowercased and split on spaces and commas; every term must match a tag (AND). With
		// StringSplitOptions.None, "uefa, drills" yields "uefa", "", "drills", and the empty term
		// always passes, as does an empty search.
		String[] tags = projectsDialog.searchFilter.ToLower(CultureInfo.InvariantCulture)
		.Split(new String[] { " ", "," }, StringSplitOptions.None);

		for (int i = 0; i < tags.Length; i++)
		{
			tags[i] = tags[i].Trim();
			if (!HasTag(tags[i]))
				return false;
		}

		return true;
	}

	private bool PassTaxonomyFilter()
	{
		// An empty or null filter passes; otherwise any one shared taxonomy id is enough (OR), and
		// a project without taxonomies fails.
		if (projectsDialog.resultingTaxonomyFilter == null || projectsDialog.resultingTaxonomyFilter.Count == 0)
		{
			return true;
		}
		if (project.taxonomies == null)
		{
			return false;
		}
		foreach (int taxonomy in projectsDialog.resultingTaxonomyFilter)
		{
			if (project.taxonomies.Contains(taxonomy))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Substring match, so "pos" matches "possession"; project tags are compared case-sensitively
	/// against the lowercased term. An empty term passes even when the project has no tags.
	/// </summary>
	private bool HasTag(String tag)
	{
		if (project.tags != null)
		{
			for (int i = 0; i < project.tags.Count; i++)
			{
				if (project.tags[i].Contains(tag))
				{
					return true;
				}
			}
		}

		if (String.IsNullOrEmpty(tag))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// A file with either extension counts as downloaded. The label and sprite change only while
	/// the button is interactable, but the icons are always refreshed.
	/// </summary>
	public void UpdateDownloadedStatus()
	{
		// Caminho para o caso do projeto ter sido baixado como .teams, do tpedia
		string teamAndBoardDownloadPath = provider.GetSavePostProjectFilePath() + project.id + StoredTeamsManager.m_FileExportExt;

		// Caminho para o caso do projeto ter sido baixado como .pej2, geralmente postado por usuários da comunidade
		string onlyBoardDownloadPath = provider.GetSavePostProjectFilePath() + project.id + FileManagerSettings.SAVE_FILE_EXT;

		hasDownloaded = File.Exists(onlyBoardDownloadPath) || File.Exists(teamAndBoardDownloadPath);

		if (button.interactable)
		{
			if (hasDownloaded)
			{
				button.gameObject.GetComponentInChildren<Text>().text = DravatiaText.OPEN_LABEL;
				button.image.sprite = openButtonBackground;
			}
			else
			{
				button.gameObject.GetComponentInChildren<Text>().text = DravatiaText.DOWNLOAD_LABEL;
				button.image.sprite = downloadButtonBackground;
			}
		}

        UpdateIcons();
	}

	[ContextMenu("SetThumbnail")]
	void SetThumbnail()
	{
		// Same directory and id prefix as the download paths, with "_thumb.jpg" added.
		string localThumbnailPath = provider.GetSavePostProjectFilePath() + project.id + "_thumb" + ".jpg";

		// Devices that fail the capable-iOS check always get the placeholder and never load or
		// queue a thumbnail.
		if (!UIUtils.IsCapableiOSDevice())
		{
			thumb.fillAmount = 1f;
			thumb.sprite = placeholderThumb;
			return;
		}


		if (File.Exists(localThumbnailPath))
		{
			// The 1x1 size is only initial; LoadImage resizes the texture to the decoded image,
			// and the sprite then covers it with a centred pivot.
			Texture2D targetTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
			targetTexture.filterMode = FilterMode.Point;
			byte[] thumbBytes = File.ReadAllBytes(localThumbnailPath);

			targetTexture.LoadImage(thumbBytes);
			thumb.fillAmount = 1f;
			thumb.sprite = Sprite.Create(targetTexture, new Rect(0, 0, targetTexture.width, targetTexture.height), new Vector2(0.5f, 0.5f));
		}
		else
		{
			// No local file yet, so this item is handed to ThumbDownloadManager's queue.
			ThumbDownloadManager.AddItemToQueue(this);
		}
	}

	void OnDrawGizmos()
	{
		// Editor-only aid: green when the item is in view, red otherwise.
		Gizmos.color = isInView ? Color.green : Color.red;
		Gizmos.DrawSphere(transform.position, 2f);
	}
}
