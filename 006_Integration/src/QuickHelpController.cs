/*
 * Opens a help video link picked by an integer index from the UI, logging an analytics event
 * first. Indexes select from LINKS, whose order follows the enum, and EDIT may switch to a
 * language-specific link.
 */
using UnityEngine;

public class QuickHelpController : MonoBehaviour
{

	public enum QuickHelpType
	{
		EFFECTS,
		_3D_SETTINGS,
		EXPORT_DOC,
		TEAM_SETTINGS,
		TPEDIA,
		EDIT,
		PITCH,
		BADGES,
		
		FINAL
	}

	/// <summary>
	/// Eight entries in enum order from EFFECTS to BADGES; FINAL has no link and marks the count.
	/// </summary>
	static string[] LINKS = new string[]{
		"https://help.example/videos/effects",
		"https://help.example/videos/3d-settings",
		"https://help.example/videos/export-doc",
		"https://help.example/videos/team-settings",
		"https://help.example/videos/tpedia",
		"https://help.example/videos/edit",
		"https://help.example/videos/pitch",
		"https://help.example/videos/badges"
	};

	static string EDIT_PT = "https://help.example/videos/edit-pt";

	public void QuickHelpPressed(int helpType)
	{
		// Values at or above FINAL do nothing.
		if(helpType < (int)QuickHelpType.FINAL)
		{
			GoogleAnalyticsHelper.LogEvent("QuickHelpPressed" + helpType);
			if(helpType == (int)QuickHelpType.EDIT)
			{
				// EDIT opens the Portuguese video when the language name contains "Portugu"; other
				// languages open the default EDIT link.
				if(DravatiaManager.GetCurrentLanguage().Contains("Portugu"))
				{
					Application.OpenURL(EDIT_PT);
				}
				else
				{
					Application.OpenURL(LINKS[helpType]);
				}
			}
			else
			{
				Application.OpenURL(LINKS[helpType]);
			}
		}
	}
}
