/*
 * Lazily created single instance that tracks repository providers in two places: TPedia profiles
 * live in TPediaSettings, and all other providers live in an in-memory list. The listing methods
 * build a fresh list with TPedia profiles first, then the other providers, and filter it by the
 * SERVICES flags each provider reports. AddRepository and RemoveRepository route a provider to the
 * right store by its provider type.
 */
using System.Collections.Generic;
using Integration.API;

public class RepositoryManager
{
	private static RepositoryManager m_Instance;

	private List<RepositoryInstance> m_AvailableRepositories;

	public static RepositoryManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new RepositoryManager();
			}
			return m_Instance;
		}
	}

	private RepositoryManager()
	{
		m_AvailableRepositories = new List<RepositoryInstance>();
	}

	/// <summary>
	/// Returns a new list holding only the in-memory providers, so callers can change it without
	/// affecting the manager.
	/// </summary>
	public List<IRepositoryProvider> GetAllNonTpediaRepositoryProviders()
	{
		List<IRepositoryProvider> list = new List<IRepositoryProvider>();
		list.AddRange(m_AvailableRepositories.ToArray());
		return list;
	}

	public List<IRepositoryProvider> GetAllRepositoryProviders()
	{
		List<IRepositoryProvider> list = new List<IRepositoryProvider>();
		list.AddRange(TPediaSettings.profilesContainer.profiles.ToArray());
		list.AddRange(m_AvailableRepositories.ToArray());
		return list;
	}

	public List<IRepositoryProvider> GetDownloadPostProviders()
	{
		List<IRepositoryProvider> allRepositoryProviders = GetAllRepositoryProviders();
		// Keeps only providers whose service flags include the DOWNLOAD_POST bit; other bits do
		// not matter.
		allRepositoryProviders.RemoveAll((IRepositoryProvider x) => (x.GetProviderServices() & SERVICES.DOWNLOAD_POST) != SERVICES.DOWNLOAD_POST);
		return allRepositoryProviders;
	}

	public List<IRepositoryProvider> GetUploadPostProviders()
	{
		List<IRepositoryProvider> allRepositoryProviders = GetAllRepositoryProviders();
		allRepositoryProviders.RemoveAll((IRepositoryProvider x) => (x.GetProviderServices() & SERVICES.UPLOAD_POSTS) != SERVICES.UPLOAD_POSTS);
		return allRepositoryProviders;
	}

	private void Save()
	{
	}

	/// <summary>
	/// SHARE shows the dialog only if at least one upload provider exists, DOWNLOAD always shows
	/// it, and any other mode returns false.
	/// </summary>
	public bool ShallShowDialog(RepositoriesDialogController.MODE mode)
	{
		if (mode == RepositoriesDialogController.MODE.SHARE)
		{
			if (GetUploadPostProviders().Count > 0)
			{
				return true;
			}
		}
		else if (mode == RepositoriesDialogController.MODE.DOWNLOAD)
		{
			return true;
		}
		return false;
	}

	private void ApplyFilterRemoveTpedia(List<IRepositoryProvider> fullList)
	{
		// Removes only TPedia providers that are the default profile; other TPedia profiles
		// remain.
		fullList.RemoveAll((IRepositoryProvider x) => (x.GetProviderType() == PROVIDER_TYPE.TPEDIA && x.isDefaultProfile()) ? true : false);
	}

	public IRepositoryProvider GetTPediaCurrentSelectedProfile()
	{
		return TPediaSettings.currentSelected;
	}

	public bool isTpediaShareAvailable()
	{
		return TPediaSettings.profilesContainer.showTpediaOnShare;
	}

	public void AddRepository(IRepositoryProvider a_Provider)
	{
		if (a_Provider.GetProviderType() == PROVIDER_TYPE.TPEDIA)
		{
			TPediaSettings.AddProfile((TPediaSettings.TPediaProfile)a_Provider);
		}
		else
		{
			// A non-TPedia provider must be a RepositoryInstance, or this cast throws to the
			// caller.
			m_AvailableRepositories.Add((RepositoryInstance)a_Provider);
			Save();
		}
	}

	public void RemoveRepository(IRepositoryProvider a_Provider)
	{
		if (a_Provider.GetProviderType() == PROVIDER_TYPE.TPEDIA)
		{
			TPediaSettings.RemoveProfile((TPediaSettings.TPediaProfile)a_Provider);
			return;
		}
		// Any exception here is discarded, including a failed cast, so removing an unknown
		// provider does nothing.
		try
		{
			m_AvailableRepositories.Remove((RepositoryInstance)a_Provider);
			Save();
		}
		catch
		{
		}
	}
}
