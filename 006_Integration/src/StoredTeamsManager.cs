using System;
using System.IO;
using System.Xml;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CsvHelper;

/// <summary>
/// NOTE: This class is used at runtime, but also at design time under Windows. Is should be Mac/Win compatible (notice the wrappers in the file/folder path methods).
/// </summary>
public class StoredTeamsManager
{
	static string m_FileNameWOExt = "Teams_Sport";
	static string m_FileExt = ".dat";
    static string m_DefaultTeamFileNameWOExt = "DefaultTeam_Sport";
    static string m_DefaultOppTeamFileNameWOExt = "DefaultOppTeam_Sport";

    public static string m_WinFileImportExtWithCSV = "|*.teams;*.csv";
    public static string m_WinFileExportExtWithCSV = "|*.teams|CSV|*.csv";
    public static string m_FileExportExt = ".teams";
    public static string m_FileExportExtNoDot = "teams";
    public static string m_FileExportExtNoDotWithCsv = "teams-csv";
    static List<TeamModel> m_SaveTeamModels = new List<TeamModel>();
    public static List<TeamModel> TeamList { get { return m_SaveTeamModels; } }
    public static bool defaultFileLoaded = false;
    public static bool defaultOppFileLoaded = false;
    static int m_DefaultTeam = -1;
    static TeamModel m_DefaultTeamModel = null;
    static int m_OppDefaultTeam = -1;
    static TeamModel m_OppDefaultTeamModel = null;
    static bool m_KeepOnlyDefault = false;

    public static void AddTeamModel(TeamModel team)
    {
        m_SaveTeamModels.Add(team);
        SaveFile();
    }

    [Serializable]
    public class PlayerCSVModel
    {
        public string name;
        public string number;
        public string position;
        public string starter;
        public string age;
        public string weight;
        public string height;
        public string notes;
        public string fc1;
        public string fc2;
        public string fc3;
        public string fc4;
        public string internalId;
    }

    public static TeamModel LoadCSVFile( string a_Path = null, bool append = false, bool useSemiColon = false, bool retry = true)
    {
        StreamReader sr = null;
        try
        {
            string[] sportPositions = SportsPositions.SPORTS_POSITIONS[(int)BoardManager.m_CurrentSport];
            TeamModel newTeamModel = null;

            // Init default values
            Color color1 = new Color((float)(85.0 / 255.0), (float)(160.0 / 255.0), (float)(213.0 / 255.0));
            Color color2 = new Color( 1.0f, 1.0f, 1.0f);
            Color color3 = new Color( (float)(32.0 / 255.0), (float)(49.0 / 255.0), (float)(95.0 / 255.0));

            string teamName = System.IO.Path.GetFileNameWithoutExtension(a_Path);

            if (teamName.Length > 1)
            {
                teamName = teamName.ToUpper().Substring(0, 1) + teamName.Substring(1);
            } 
            else
            {
                teamName = teamName.ToUpper();
            }

            newTeamModel = new TeamModel();
            newTeamModel.Initialize(teamName, color1, color2, color3, TeamModel.JERSEY_STYLE.VSTRIPED, TeamModel.APPEARANCE.Name_Number);
            newTeamModel.m_TeamLogoImage = Resources.Load("UI/Textures/temma_team_logo") as Texture2D;
            newTeamModel.m_TeamLogoImageBin = newTeamModel.m_TeamLogoImage.EncodeToPNG();

            sr = new StreamReader(a_Path);
            CsvHelper.CsvReader csvReader = new CsvReader(sr);
            csvReader.Configuration.HasHeaderRecord = false;

            if (useSemiColon)
            {
                csvReader.Configuration.Delimiter = ";";
            }

            PlayerCSVModel data = new PlayerCSVModel();
            while (csvReader.Read())
            {
                PlayerModel playerModel = new PlayerModel();
                playerModel.m_Position = -1;

                csvReader.TryGetField(0, out data.name);
                csvReader.TryGetField(1, out data.number);
                csvReader.TryGetField(2, out data.position);
                csvReader.TryGetField(3, out data.starter);
                csvReader.TryGetField(4, out data.age);
                csvReader.TryGetField(5, out data.weight);
                csvReader.TryGetField(6, out data.height);
                csvReader.TryGetField(7, out data.notes);
                csvReader.TryGetField(8, out data.fc1);
                csvReader.TryGetField(9, out data.fc2);
                csvReader.TryGetField(10, out data.fc3);
                csvReader.TryGetField(11, out data.fc4);
                csvReader.TryGetField(12, out data.internalId);

                if (data.name != null && !data.name.StartsWith("**"))
                {
                    playerModel.m_Name = data.name;
                    playerModel.m_Number = (data.number != null) ? data.number.Substring(0, Math.Min(2, data.number.Length)) : "";
                    playerModel.m_Lineup = (data.starter == "1")? PlayerModel.LineupEnum.TEAM1: (data.starter == "2")? PlayerModel.LineupEnum.SUBS : PlayerModel.LineupEnum.TEAM2;
                    playerModel.m_Age = data.age;
                    playerModel.m_Weight = data.weight;
                    playerModel.m_Height = data.height;
                    playerModel.m_Notes = data.notes;
                    playerModel.m_FC1 = data.fc1;
                    playerModel.m_FC2 = data.fc2;
                    playerModel.m_FC3 = data.fc3;
                    playerModel.m_FC4 = data.fc4;
                    
                    if (data.internalId != null)
                    {
                        var parsed = System.Guid.Empty;
                        System.Guid.TryParse(data.internalId, out parsed);
                        if (parsed != System.Guid.Empty)
                        {
                            playerModel.m_InternalPlayerId = parsed;
                        }
                    }

                    for (int i = 0; i < sportPositions.Length; i++)
                    {
                        if (sportPositions[i].Equals(data.position, StringComparison.InvariantCultureIgnoreCase))
                        {
                            playerModel.m_Position = i;
                            break;
                        }
                    }

                    newTeamModel.m_PlayerModelList.Add(playerModel);
                }
            }

            TeamModelSort.ResetOrder( newTeamModel);

            sr.Close();

            return newTeamModel;
        }
        catch (Exception e)
        {
            Debug.Log("Failed to load csv: " + e.Message);
            if (sr != null)
            {
                try
                {
                    sr.Close();
                }
                catch { }
            }

            if (retry)
            {
                return LoadCSVFile(a_Path, append, true, false);
            }
        }

        return null;
    }

	public static bool LoadFile( string a_Path = null, bool append = false)
	{
        try
        {
            if (a_Path != null )
            {
                if ( !defaultFileLoaded || !defaultOppFileLoaded)
                {
                    InternalLoadFile(null, false);
                }
            }
            return InternalLoadFile(a_Path, append);
        }
        catch
        {
            return false;
        }
	}

    public static void LoadFileAsync(string a_Path, bool append, bool deleteAfterLoad = false, bool invisible = false)
    {
        var lockedResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.IMPORT_ATTACHMENT);
        if (lockedResult == LicenseManager.FEATURE_LOCKED_RESULT.UNLOCKED || BoardManager.pathIsPromocode(a_Path))
        {
            Main.Instance.StartCoroutine(InternalLoadFileCoroutine(a_Path, append, deleteAfterLoad, invisible));
        }
        else
        {
            try { System.IO.File.Delete(a_Path); } catch { }
            Demo.ShowFeatureLockedMessage(lockedResult);
        }
    }

    public static bool isLoading = false;

    private static System.Collections.IEnumerator InternalLoadFileCoroutine( string a_Path = null, bool append = false, bool deleteAfterLoad = false, bool invisible = false)
    {
        // Active wait seems to be better than "yield return null" to control the while
        // There may be a fraction of a second without this
        if ( !invisible)
        {
            BoardManager.ShowActivity( true, DravatiaText.Activities.IMPORTING_TEAMS.DravatiaAppend("..."));
            yield return 0;
        }

        while (isLoading)
        {
            yield return null;
        }

        isLoading = true;

        if (a_Path != null)
        {
            if ( !defaultFileLoaded)
            {
                InternalLoadFile(null, false);
            }
        }
        bool success = InternalLoadFile(a_Path, append, deleteAfterLoad);

        if (!invisible)
        {
            if (success)
            {
                if (append)
                {
                    BoardManager.ShowActivity( false);
                    yield return 0;
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Import.TEAM_SUCCESS_TEXT);
                }
                else
                {
                    BoardManager.ShowActivity( false);
                    yield return 0;
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Import.TEAM_SUCCESS_TEXT);    
                }
            }
            else
            {
                BoardManager.ShowActivity( false);
                yield return 0;
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Import.TEAM_FAILED_TEXT);
            }
        }

        isLoading = false;
    }

    private static bool InternalLoadFile(string a_Path = null, bool append = false, bool deleteAfterLoad = false)
    {
        bool defaultTeam = false;
        bool defaultOpp = false;
        if (a_Path != null && a_Path.Equals(StoredTeamsManager.GetDefaultFilePath()))
        {
            defaultTeam = true;
        }
        if (a_Path != null && a_Path.Equals(StoredTeamsManager.GetOppDefaultFilePath()))
        {
            defaultOpp = true;
        }
        bool success = true;
        XmlTextReader reader = null;
        m_DefaultTeam = -1;
        m_OppDefaultTeam = -1;
        bool loadingFile = ( a_Path == null);

        System.IO.FileStream fs = null;
        System.Security.Cryptography.CryptoStream   cs = null;
        try
        {
            bool isEncrypted = false;
            string path = a_Path == null ? GetFilePath() : a_Path;
            if ( !System.IO.File.Exists( path))
            {
                return false;
            }
            if ( FileOpenManager.IsCrypto( path, ref isEncrypted))
            {
                fs = new System.IO.FileStream( path, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                if ( isEncrypted)
                {
                    RijndaelManaged managed = new RijndaelManaged();
                    managed.Padding = PaddingMode.PKCS7;
                    cs = new CryptoStream( fs, managed.CreateDecryptor( FileManagerSettings.Key, FileManagerSettings.IV), CryptoStreamMode.Read);
                    reader = new XmlTextReader( cs);
                }
                else
                {
                    reader = new XmlTextReader( fs);
                }
                reader.Normalization = true;
            }
            else
            {
                success = false;
            }
        }
        catch
        {
            reader = null;
            success = false;
            try
            {
                if (deleteAfterLoad) File.Delete(a_Path);
            }
            catch { }
            return success;
        }

		if( m_SaveTeamModels != null)
		{
			// Only clear if we intend to re-load all our loaded json files.
			if (!append)
			{
                m_SaveTeamModels.Clear();
			}
		}
		else
		{
            m_SaveTeamModels = new List<TeamModel>();
		}

		try
		{
            int numLoadedTeams = 0;
	        while( success && reader.Read())
	        {
                int i = 0;
		        XmlNodeType nType = reader.NodeType;
		        if( nType == XmlNodeType.Element)
		        {
                    if (reader.Name == "StoredTeams" && reader.IsStartElement())
                    {
                        string defaultIndexText = reader.GetAttribute("default");
                        string oppDefaultIndexText = reader.GetAttribute("defaultOpp");
                        if ( defaultIndexText != null)
                        {
                            if ( !int.TryParse( defaultIndexText, out m_DefaultTeam))
                            {
                                m_DefaultTeam = -1;
                            }
                        }
                        else
                        {
                            m_DefaultTeam = -1;
                        }
                        if (oppDefaultIndexText != null)
                        {
                            if (!int.TryParse(oppDefaultIndexText, out m_OppDefaultTeam))
                            {
                                m_OppDefaultTeam = -1;
                            }
                        }
                        else
                        {
                            m_OppDefaultTeam = -1;
                        }
                    }
                    else if ( reader.Name == FileManagerSettings.TEAM_MODEL_TAG && reader.IsStartElement())
			        {
				        TeamModel newTeamModel;                        
                        success = FileOpenManager.ReadTeamModelData( reader, out newTeamModel, true, false, (i != m_DefaultTeam && i != m_OppDefaultTeam));
                        if (success)
                        {
                            m_SaveTeamModels.Add(newTeamModel);
                            numLoadedTeams++;
                        }
			        }
		        }
                i++;
	        }
		}
		catch{}
        if (append)
        {
            m_DefaultTeam = (m_DefaultTeamModel != null) ? m_SaveTeamModels.IndexOf(m_DefaultTeamModel) : -1;
            m_OppDefaultTeam = (m_OppDefaultTeamModel != null) ? m_SaveTeamModels.IndexOf(m_OppDefaultTeamModel) : -1;
        }
        if (m_DefaultTeam != -1)
        {
            try
            {
                m_DefaultTeamModel = m_SaveTeamModels[m_DefaultTeam];
            }
            catch
            {
                m_DefaultTeamModel = null;
            }
        }
        if (m_OppDefaultTeam != -1)
        {
            try
            {
                m_OppDefaultTeamModel = m_SaveTeamModels[m_OppDefaultTeam];
            }
            catch
            {
                m_OppDefaultTeamModel = null;
            }
        }

		if( reader != null)
		{
			reader.Close();
		}

        if (cs != null)
        {
            cs.Close();
        }
        if (fs != null)
        {
            fs.Close();
        }

		if( success && append)
		{
			SaveFile();
		}
        try
        {
            if (deleteAfterLoad) File.Delete(a_Path);
        }
        catch { }

        if( success)
        {
            if ( loadingFile)
            {
                defaultFileLoaded = true;
                defaultOppFileLoaded = true;
            }
        }

        try
        {
            if (success && loadingFile)
            {
                if (m_DefaultTeamModel != null)
                {
                    if (!File.Exists(StoredTeamsManager.GetDefaultFilePath()))
                    {
                        List<TeamModel> temp = new List<TeamModel>();
                        temp.Add(m_DefaultTeamModel);
                        InternalSaveFile(StoredTeamsManager.GetDefaultFilePath(), temp);
                    }
                }
                else
                {
                    if (File.Exists(StoredTeamsManager.GetDefaultFilePath()))
                    {
                        File.Delete(StoredTeamsManager.GetDefaultFilePath());
                    }
                }

                if (m_OppDefaultTeamModel != null)
                {
                    if (!File.Exists(StoredTeamsManager.GetOppDefaultFilePath()))
                    {
                        List<TeamModel> temp = new List<TeamModel>();
                        temp.Add(m_OppDefaultTeamModel);
                        InternalSaveFile(StoredTeamsManager.GetOppDefaultFilePath(), temp);
                    }
                }
                else
                {
                    if (File.Exists(StoredTeamsManager.GetOppDefaultFilePath()))
                    {
                        File.Delete(StoredTeamsManager.GetOppDefaultFilePath());
                    }
                }
            }
        }
        catch
        {

        }

        if (defaultTeam)
        {
            if (m_SaveTeamModels != null && m_SaveTeamModels.Count > 0)
            {
                m_DefaultTeamModel = m_SaveTeamModels[0];
                defaultFileLoaded = false;
                m_SaveTeamModels.Clear();
            }
        }

        if (defaultOpp)
        {
            if (m_SaveTeamModels != null && m_SaveTeamModels.Count > 0)
            {
                m_OppDefaultTeamModel = m_SaveTeamModels[0];
                defaultOppFileLoaded = false;
                m_SaveTeamModels.Clear();
            }
        }
        return success;
    }

    private static string GetFilePath( bool oldOSXpath = false)
	{
        if ( oldOSXpath)
        {
		    return FileManagerSettings.GetApplicationSettingsPathOSX() + m_FileNameWOExt + ((int)BoardManager.m_CurrentSport).ToString() + m_FileExt;
        }
        else
        {
            return FileManagerSettings.GetApplicationSettingsPath() + m_FileNameWOExt + ((int)BoardManager.m_CurrentSport).ToString() + m_FileExt;
        }
	}

    private static string GetDefaultFilePath( bool oldOSXpath = false)
    {
        if (oldOSXpath)
        {
            return FileManagerSettings.GetApplicationSettingsPathOSX() + m_DefaultTeamFileNameWOExt + ((int)BoardManager.m_CurrentSport).ToString() + m_FileExt;
        }
        else
        {
            return FileManagerSettings.GetApplicationSettingsPath() + m_DefaultTeamFileNameWOExt + ((int)BoardManager.m_CurrentSport).ToString() + m_FileExt;
        }
    }

    private static string GetOppDefaultFilePath( bool oldOSXpath = false)
    {
        if (oldOSXpath)
        {
            return FileManagerSettings.GetApplicationSettingsPathOSX() + m_DefaultOppTeamFileNameWOExt + ((int)BoardManager.m_CurrentSport).ToString() + m_FileExt;
        }
        else
        {
            return FileManagerSettings.GetApplicationSettingsPath() + m_DefaultOppTeamFileNameWOExt + ((int)BoardManager.m_CurrentSport).ToString() + m_FileExt;
        }
    }

    public static string GetFileExportPath()
	{
		DateTime today = DateTime.Today;
		string dateString =  today.Year.ToString() + "-" + today.Month.ToString("00") + "-" + today.Day.ToString("00");
        return FileManagerSettings.GetApplicationExportPath() + "Teams_" + dateString + m_FileExportExt;
	}

	public static bool SaveFile( string filePath = null)
	{
        try
        {
            return InternalSaveFile(filePath);
        }
        catch
        {
            return false;
        }
	}

    public static bool SaveFileTeamCSV(string filePath = null, TeamModel teamToSave = null)
    {
        try
        {
            List<PlayerCSVModel> playerCSVs = new List<PlayerCSVModel>();
            string[] sportPositions = SportsPositions.SPORTS_POSITIONS[(int)BoardManager.m_CurrentSport];
            StreamWriter sw = new StreamWriter(filePath, false, System.Text.Encoding.UTF8);
            CsvHelper.CsvWriter csvWriter = new CsvHelper.CsvWriter(sw);

            PlayerCSVModel header = new PlayerCSVModel()
            {
                name = "**" + DravatiaText.NAME_LABEL,
                position = "**" + DravatiaText.POSITION_LABEL,
                number = "**" + DravatiaText.NUM_LABEL,
                age = "**" + DravatiaText.AGE_LABEL,
                starter = "**"+DravatiaText.STARTER_LABEL,
                height = "**" + DravatiaText.HEIGHT_LABEL,
                weight = "**"+DravatiaText.WEIGHT_LABEL,
                notes = "**" + DravatiaText.NOTES_LABEL,
                fc1 = "**" + DravatiaText.NotesDialog.TECHNICAL,
                fc2 = "**" + DravatiaText.NotesDialog.PSYCHOLOGICAL,
                fc3 = "**" + DravatiaText.NotesDialog.PHYSICAL,
                fc4 = "**" + DravatiaText.NotesDialog.SOCIAL,
                internalId = "**Internal Id (DO NOT EDIT)"
            };
            csvWriter.WriteField(header.name);
            csvWriter.WriteField(header.number);
            csvWriter.WriteField(header.position);
            csvWriter.WriteField(header.starter);
            csvWriter.WriteField(header.age);
            csvWriter.WriteField(header.weight);
            csvWriter.WriteField(header.height);
            csvWriter.WriteField(header.notes);
            csvWriter.WriteField(header.fc1);
            csvWriter.WriteField(header.fc2);
            csvWriter.WriteField(header.fc3);
            csvWriter.WriteField(header.fc4);
            csvWriter.WriteField(header.internalId);
            csvWriter.NextRecord();

            foreach (var p in teamToSave.m_PlayerModelList)
            {
                PlayerCSVModel csvPlayer = new PlayerCSVModel()
                {
                    name = p.m_Name,
                    position = (p.m_Position >= 0 && p.m_Position < sportPositions.Length) ? sportPositions[p.m_Position] : "",
                    number = p.m_Number,
                    age = p.m_Age,
                    starter = (p.m_Lineup == PlayerModel.LineupEnum.TEAM1) ? "1" : (p.m_Lineup == PlayerModel.LineupEnum.SUBS) ? "2" : "0",
                    height = p.m_Height,
                    weight = p.m_Weight,
                    notes = p.m_Notes,
                    fc1 = p.m_FC1,
                    fc2 = p.m_FC2,
                    fc3 = p.m_FC3,
                    fc4 = p.m_FC4,
                    internalId = p.m_InternalPlayerId.ToString()
                };
                csvWriter.WriteField(csvPlayer.name);
                csvWriter.WriteField(csvPlayer.number);
                csvWriter.WriteField(csvPlayer.position);
                csvWriter.WriteField(csvPlayer.starter);
                csvWriter.WriteField(csvPlayer.age);
                csvWriter.WriteField(csvPlayer.weight);
                csvWriter.WriteField(csvPlayer.height);
                csvWriter.WriteField(csvPlayer.notes);
                csvWriter.WriteField(csvPlayer.fc1);
                csvWriter.WriteField(csvPlayer.fc2);
                csvWriter.WriteField(csvPlayer.fc3);
                csvWriter.WriteField(csvPlayer.fc4);
                csvWriter.WriteField(csvPlayer.internalId);
                csvWriter.NextRecord();
            }

            sw.Close();
        }
        catch
        {
            return false;
        }
        return true;
    }

    public static bool SaveFileTeam( string filePath = null, TeamModel teamToSave = null)
    {
        try
        {
            if (teamToSave != null)
            {
                List<TeamModel> temp = new List<TeamModel>();
                temp.Add(teamToSave);
                return InternalSaveFile(filePath, temp);
            }
            else
            {
                return InternalSaveFile(filePath);
            }
        }
        catch
        {
            return false;
        }
    }
    private static bool InternalSaveFile( string a_FilePath, List<TeamModel> a_TeamModels = null)
	{
		bool saveOk = true;

		if( a_FilePath == null)
		{
			a_FilePath = GetFilePath();
		}

        XmlTextWriter   xmlWriter;
        System.IO.FileStream fs = null;
        System.Security.Cryptography.CryptoStream cs = null;
        if (a_TeamModels == null)
        {
            a_TeamModels = m_SaveTeamModels;
        }
        try
        {
            fs = new System.IO.FileStream(a_FilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            if (FileManagerSettings.m_Encrypt)
            {
                RijndaelManaged managed = new RijndaelManaged();
                managed.Padding = PaddingMode.PKCS7;
                cs = new CryptoStream(fs, managed.CreateEncryptor(FileManagerSettings.Key, FileManagerSettings.IV), CryptoStreamMode.Write);
                xmlWriter = new XmlTextWriter(cs, System.Text.Encoding.UTF8);
            }
            else
            {
                xmlWriter = new XmlTextWriter(fs, System.Text.Encoding.UTF8);
            }
        }
        catch (System.Exception)
        {
            xmlWriter = null;
            saveOk = false;
        }

        if (saveOk)
        {
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement( "StoredTeams");

            if (a_TeamModels == m_SaveTeamModels)
            {
                int i = -1;
                if (m_DefaultTeamModel != null)
                {
                    i = m_SaveTeamModels.IndexOf(m_DefaultTeamModel);
                }
                xmlWriter.WriteStartAttribute("default");
                xmlWriter.WriteValue(i);
                xmlWriter.WriteEndAttribute();
                i = -1;
                if (m_OppDefaultTeamModel != null)
                {
                    i = m_SaveTeamModels.IndexOf(m_OppDefaultTeamModel);
                }
                xmlWriter.WriteStartAttribute("defaultOpp");
                xmlWriter.WriteValue(i);
                xmlWriter.WriteEndAttribute();
            }
            saveOk = true;
        }

        if (saveOk)
		{
			foreach( TeamModel teamModel in a_TeamModels)
			{
                FileSaveManager.WriteTeamModel(xmlWriter, teamModel, true);
			}
		}

        if (saveOk)
        {
            xmlWriter.WriteEndElement();
        }

        if (saveOk)
        {
            xmlWriter.WriteEndDocument();
        }

		if( saveOk)
		{
			xmlWriter.Flush();
		}

        try
        {
            // At this point, call FlushFinalBlock()--
            // it is the key to successful completion
            // of the encrypted stream.
            if (cs != null) cs.FlushFinalBlock();

            if (xmlWriter != null) xmlWriter.Close();
            if ( cs != null) cs.Close();
            if ( fs != null) fs.Close();
        }
        catch (System.Security.Cryptography.CryptographicException ex)
        {
            System.Console.WriteLine("A Cryptographic error occurred: {0}",
                                    ex.Message);
        }
        try
        {
            if (a_TeamModels == m_SaveTeamModels)
            {
                if (m_DefaultTeamModel != null)
                {
                    List<TeamModel> temp = new List<TeamModel>();
                    temp.Add(m_DefaultTeamModel);
                    InternalSaveFile(StoredTeamsManager.GetDefaultFilePath(), temp);
                }
                else
                {
                    if (File.Exists(StoredTeamsManager.GetDefaultFilePath()))
                    {
                        File.Delete(StoredTeamsManager.GetDefaultFilePath());
                    }
                }
                if (m_OppDefaultTeamModel != null)
                {
                    List<TeamModel> temp = new List<TeamModel>();
                    temp.Add(m_OppDefaultTeamModel);
                    InternalSaveFile(StoredTeamsManager.GetOppDefaultFilePath(), temp);
                }
                else
                {
                    if (File.Exists(StoredTeamsManager.GetOppDefaultFilePath()))
                    {
                        File.Delete(StoredTeamsManager.GetOppDefaultFilePath());
                    }
                }
            }
        }
        catch
        {
        }
        return saveOk;
	}

	public static TeamModel AddCopyOfTeamModel(TeamModel a_TeamModel, string storageName = null)
	{
		TeamModel newModel = new TeamModel( a_TeamModel);
		if ( !String.IsNullOrEmpty( storageName))
        {
			newModel.m_TeamStoredName = storageName;
        }
		m_SaveTeamModels.Add( newModel);

		return newModel;
	}

    public static bool RemoveTeamModel(TeamModel a_TeamModel)
    {
        m_SaveTeamModels.Remove(a_TeamModel);
        if (m_DefaultTeamModel == a_TeamModel)
        {
            m_DefaultTeamModel = null;
        }
        int i;
        if (m_DefaultTeamModel != null)
        {
            i = m_SaveTeamModels.IndexOf(m_DefaultTeamModel);
        }
        else
        {
            i = -1;
        }
        if (m_OppDefaultTeamModel == a_TeamModel)
        {
            m_OppDefaultTeamModel = null;
        }
        int j;
        if (m_OppDefaultTeamModel != null)
        {
            j = m_SaveTeamModels.IndexOf(m_OppDefaultTeamModel);
        }
        else
        {
            j = -1;
        }
        m_DefaultTeam = i;
        m_OppDefaultTeam = j;
        return true;
    }

    public static bool SetOppDefaultTeam(TeamModel a_TeamModel)
    {
        if (m_KeepOnlyDefault)
        {
            m_SaveTeamModels.Clear();
        }
        int i;
        if (a_TeamModel != null )
        {
            i = m_SaveTeamModels.IndexOf(a_TeamModel);
        }
        else
        {
            i = -1;
        }
        m_OppDefaultTeam = i;
        m_OppDefaultTeamModel = a_TeamModel;
        return true;
    }

    public static bool SetDefaultTeam( TeamModel a_TeamModel)
    {
        if (m_KeepOnlyDefault)
        {
            m_SaveTeamModels.Clear();
        }
        int i;
        if ( a_TeamModel != null)
        {
            i = m_SaveTeamModels.IndexOf(a_TeamModel);
        }
        else
        {
            i = -1;
        }
        m_DefaultTeam = i;
        m_DefaultTeamModel = a_TeamModel;
        return true;
    }

    public static void LoadDefaultTeamModels()
    {

        if ( !defaultFileLoaded)
        {
            InternalLoadFile(StoredTeamsManager.GetDefaultFilePath(), false);
        }
        if (!defaultOppFileLoaded)
        {
            InternalLoadFile(StoredTeamsManager.GetOppDefaultFilePath(), false);
        }
    }
    public static TeamModel GetCopyOfDefaultTeam()
    {
        if ( m_DefaultTeamModel != null && m_SaveTeamModels != null)
        {
            TeamModel newModel = new TeamModel(m_DefaultTeamModel);
            foreach(var p in newModel.m_PlayerModelList)
            {
                if ( p.m_InternalPlayerId == System.Guid.Empty && p.m_UniqueId != System.Guid.Empty)
                {
                    p.m_InternalPlayerId = p.m_UniqueId;
                }
                p.m_UniqueId = System.Guid.NewGuid();
            }

            // Reload Team logo
            try
            {
                newModel.m_TeamLogoImage = null;
                newModel.m_TeamLogoSprite = null;

                Texture2D texture = new Texture2D(UIUtils.DEFAULT_LOGO_WIDTH, UIUtils.DEFAULT_LOGO_HEIGHT, TextureFormat.ARGB32, false);
                texture.anisoLevel = QualityDefines.defaultMedResAnisoLevel;
                texture.filterMode = QualityDefines.defaultMedResFilterMode;

                texture.LoadImage(newModel.m_TeamLogoImageBin);

                newModel.m_TeamLogoImage = texture;
                return newModel;
            }
            catch { }
        }
        return null;
    }
    public static TeamModel GetCopyOfOppDefaultTeam()
    {
        if (m_OppDefaultTeamModel != null && m_SaveTeamModels != null)
        {
            TeamModel newModel = new TeamModel(m_OppDefaultTeamModel);

            // Reload Team logo
            try
            {
                newModel.m_TeamLogoImage = null;
                newModel.m_TeamLogoSprite = null;

                Texture2D texture = new Texture2D(UIUtils.DEFAULT_LOGO_WIDTH, UIUtils.DEFAULT_LOGO_HEIGHT, TextureFormat.ARGB32, false); ;
                texture.anisoLevel = QualityDefines.defaultMedResAnisoLevel;
                texture.filterMode = QualityDefines.defaultMedResFilterMode;

                texture.LoadImage(newModel.m_TeamLogoImageBin);

                newModel.m_TeamLogoImage = texture;
                return newModel;
            }
            catch { }
        }
        return null;
    }

    public static TeamModel CopyNewTeamModelAndOverwriteOld( TeamModel a_NewTeamModel, TeamModel a_OldTeamModel)
	{
		TeamModel newModel = new TeamModel( a_NewTeamModel);
		newModel.m_TeamStoredName = a_OldTeamModel.m_TeamStoredName;
		int oldIndex = m_SaveTeamModels.IndexOf( a_OldTeamModel);
		if ( oldIndex == -1)
		{
			m_SaveTeamModels.Add( newModel);
		}
		else
		{
            if ( oldIndex == DefaultTeamModelIndex)
            {
                m_DefaultTeamModel = newModel;
            }
            if ( a_OldTeamModel == m_OppDefaultTeamModel)
            {
                m_OppDefaultTeamModel = newModel;
            }
            m_SaveTeamModels.RemoveAt( oldIndex);
			m_SaveTeamModels.Insert(oldIndex, newModel);
		}

        return newModel;
	}

	public static TeamModel GetTeamModel(int index)
	{
        try
        {
            return m_SaveTeamModels[index];
        }

        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }

	public static void ApplyTeamModelToCurrentTeamModel( TeamModel a_CurrentTeamModel, TeamModel a_SourceTeamModel, bool a_FirstTeam)
	{
		int index = m_SaveTeamModels.IndexOf( a_SourceTeamModel);

		if( index != -1)
		{
			ApplyTeamModelToCurrentTeamModel( a_CurrentTeamModel, index, a_FirstTeam);
		}
	}


    private static PlayerModel GetAvailablePlayerFromList(List<PlayerModel> players, Dictionary<System.Guid, PlayerModel> mapGuidToPlayer, 
                                                        List<PlayerModel> usedPlayers, System.Guid originalPlayerInternalId, out bool fromId)
    {
        fromId = false;
        foreach ( var p in players)
        {
            if (!usedPlayers.Contains(p))
            {
                if (originalPlayerInternalId != System.Guid.Empty && mapGuidToPlayer.ContainsKey(originalPlayerInternalId))
                {
                    fromId = true;
                    return mapGuidToPlayer[originalPlayerInternalId];
                }
                else
                {
                    return p;
                }
            }
        }
        return null;
    }

    private static Dictionary<System.Guid, PlayerModel> CreateMapGuidToPlayer(List<PlayerModel> loadedPlayers)
    {
        Dictionary<System.Guid, PlayerModel> mapGuidToPlayer = new Dictionary<System.Guid, PlayerModel>();
        foreach ( var p in loadedPlayers)
        {
            if (p.m_InternalPlayerId != System.Guid.Empty)
            {
                if (!mapGuidToPlayer.ContainsKey(p.m_InternalPlayerId))
                {
                    mapGuidToPlayer.Add(p.m_InternalPlayerId, p);
                }
            }
        }
        return mapGuidToPlayer;
    }

    private static void CopyPlayerModelToPlayerModel(PlayerModel src, PlayerModel dest)
    {
        dest.m_Name = src.m_Name;
        dest.m_ShortestName = null;
        dest.m_ShortName = null;
        dest.m_Id = src.m_Id;
        dest.m_Number = src.m_Number;
        dest.m_Position = src.m_Position;
        dest.m_Lineup = src.m_Lineup;
        dest.m_InternalPlayerId = src.m_InternalPlayerId;
        if (dest.m_InternalPlayerId == System.Guid.Empty && src.m_UniqueId != System.Guid.Empty)
        {
            // Convert from old version
            dest.m_InternalPlayerId = src.m_UniqueId;
        }
        if (dest.m_Photo != null)
        {
            UnityEngine.Object.DestroyImmediate(dest.m_Photo);
            dest.m_Photo = null;
        }
        dest.m_Photo = src.m_Photo;
        dest.m_PlayerImageBin = src.m_PlayerImageBin;
        dest.m_PlayerImageBin64 = src.m_PlayerImageBin64;
        if (dest.m_PlayerImageBin != null || dest.m_PlayerImageBin64 != null)
        {
            dest.m_Photo = new Texture2D(UIUtils.DEFAULT_PLAYER_PHOTO_WIDTH, UIUtils.DEFAULT_PLAYER_PHOTO_HEIGHT, TextureFormat.RGB24, false);
            dest.m_Photo.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
            dest.m_Photo.filterMode = QualityDefines.defaultHiResFilterMode;

            // Compat with prev version possibly on base64
            if (dest.m_PlayerImageBin == null)
            {
                try
                {
                    dest.m_PlayerImageBin = System.Convert.FromBase64String(dest.m_PlayerImageBin64);
                    dest.m_PlayerImageBin64 = null;
                }
                catch { }
            }

            if (dest.m_PlayerImageBin != null)
            {
                dest.m_Photo.LoadImage( dest.m_PlayerImageBin);

                // If image has been saved as original, we do not need binary data (on json), so it will be smaller.
                // Internally it is saved as base 64, so max size is 3 bytes for every 4 binary.
                if (dest.m_PlayerImageBin.Length > 20000) // 20000 is aprox max for 200k chars in base64 (200,000 = 4 * (20000 / 3 + 2))
                {
                    dest.m_PlayerImageBin = null;
                }
                dest.m_PlayerImageBin64 = null;
            }
        }
        dest.bib = src.bib;
        dest.m_Age = src.m_Age;
        dest.m_Height = src.m_Height;
        dest.m_Weight = src.m_Weight;
        dest.m_Notes = src.m_Notes;
        dest.m_PlayerImageBin = null;
        dest.m_PlayerImageBin64 = null;
        dest.m_FC1 = src.m_FC1;
        dest.m_FC2 = src.m_FC2;
        dest.m_FC3 = src.m_FC3;
        dest.m_FC4 = src.m_FC4;
        dest.m_SkinTone = src.m_SkinTone;
    }

    public static void ApplyTeamModelToCurrentTeamModel(TeamModel a_CurrentTeamModel, int index, bool a_FirstTeam)
	{
        TeamModel sourceTeam = m_SaveTeamModels[index];
        a_CurrentTeamModel.m_TeamName = sourceTeam.m_TeamName;
        a_CurrentTeamModel.m_TeamStoredName = sourceTeam.m_TeamStoredName;
        a_CurrentTeamModel.m_TeamId = sourceTeam.m_TeamId;
        a_CurrentTeamModel.m_Appearance = sourceTeam.m_Appearance;
		a_CurrentTeamModel.m_JerseyStyle = sourceTeam.m_JerseyStyle;
		a_CurrentTeamModel.m_3dJerseyStyle = sourceTeam.m_3dJerseyStyle;
		a_CurrentTeamModel.m_Color1 = sourceTeam.m_Color1;
		a_CurrentTeamModel.m_Color2 = sourceTeam.m_Color2;
		a_CurrentTeamModel.m_Color3 = sourceTeam.m_Color3;

        a_CurrentTeamModel.m_GKColor1 = sourceTeam.m_GKColor1;
        a_CurrentTeamModel.m_GKColor2 = sourceTeam.m_GKColor2;
        a_CurrentTeamModel.m_GKColor3 = sourceTeam.m_GKColor3;
        a_CurrentTeamModel.m_GKColorsOverwritten = sourceTeam.m_GKColorsOverwritten;
        a_CurrentTeamModel.m_GKJerseyStyle = sourceTeam.m_GKJerseyStyle;
        a_CurrentTeamModel.m_3dColor1 = sourceTeam.m_3dColor1;
        a_CurrentTeamModel.m_3dColor2 = sourceTeam.m_3dColor2;
        a_CurrentTeamModel.m_3dColor3 = sourceTeam.m_3dColor3;

        try
        {
            a_CurrentTeamModel.m_TeamLogoImage = null;
            a_CurrentTeamModel.m_TeamLogoSprite = null;

            // Deep copy
            Texture2D texture = new Texture2D(UIUtils.DEFAULT_LOGO_WIDTH, UIUtils.DEFAULT_LOGO_HEIGHT, TextureFormat.ARGB32, false); ;
            texture.anisoLevel = QualityDefines.defaultMedResAnisoLevel;
            texture.filterMode = QualityDefines.defaultMedResFilterMode;

            texture.LoadImage(sourceTeam.m_TeamLogoImageBin);

            a_CurrentTeamModel.m_TeamLogoImage = texture;
            a_CurrentTeamModel.m_TeamLogoSprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        }
        catch { }

        PlayerModel srcPlayer, dstPlayer;
        var mapGuidToPlayerList = CreateMapGuidToPlayer(sourceTeam.m_PlayerModelList);
        var listCandidates = new List<PlayerModel>();
        var playersFromId = new List<int>();
        for (int i = 0; i < a_CurrentTeamModel.m_PlayerModelList.Count; i++)
        {
            dstPlayer = a_CurrentTeamModel.m_PlayerModelList[i];
            if (i < sourceTeam.m_PlayerModelList.Count && dstPlayer.m_InternalPlayerId != System.Guid.Empty)
            {
                bool fromId = false;
                var availablePlayer = GetAvailablePlayerFromList(sourceTeam.m_PlayerModelList, mapGuidToPlayerList, listCandidates, dstPlayer.m_InternalPlayerId, out fromId);
                if (availablePlayer != null && fromId)
                {
                    listCandidates.Add(availablePlayer);
                    if (availablePlayer.m_InternalPlayerId != System.Guid.Empty && mapGuidToPlayerList.ContainsKey(availablePlayer.m_InternalPlayerId))
                    {
                        mapGuidToPlayerList.Remove(availablePlayer.m_InternalPlayerId);
                    }
                    CopyPlayerModelToPlayerModel(availablePlayer, dstPlayer);
                    a_CurrentTeamModel.m_PlayerModelList[i] = dstPlayer;
                    playersFromId.Add(i);
                }
            }
        }

        for (int i = 0; i < a_CurrentTeamModel.m_PlayerModelList.Count; i++)
        {
            if ( !playersFromId.Contains( i))
            {
                dstPlayer = a_CurrentTeamModel.m_PlayerModelList[i];
                if (i < sourceTeam.m_PlayerModelList.Count && dstPlayer.m_InternalPlayerId != System.Guid.Empty)
                {
                    bool fromId = false;
                    var availablePlayer = GetAvailablePlayerFromList(sourceTeam.m_PlayerModelList, mapGuidToPlayerList, listCandidates, dstPlayer.m_InternalPlayerId, out fromId);
                    if (availablePlayer != null)
                    {
                        listCandidates.Add(availablePlayer);
                        if (availablePlayer.m_InternalPlayerId != System.Guid.Empty && mapGuidToPlayerList.ContainsKey(availablePlayer.m_InternalPlayerId))
                        {
                            mapGuidToPlayerList.Remove(availablePlayer.m_InternalPlayerId);
                        }
                        CopyPlayerModelToPlayerModel(availablePlayer, dstPlayer);
                        a_CurrentTeamModel.m_PlayerModelList[i] = dstPlayer;
                        playersFromId.Add(i);
                    }
                }
            }
        }

        if (a_CurrentTeamModel.m_PlayerModelList.Count < sourceTeam.m_PlayerModelList.Count)
        {
            for (int i = a_CurrentTeamModel.m_PlayerModelList.Count; i < sourceTeam.m_PlayerModelList.Count; i++)
            {
                PlayerModel newPlayerModel = new PlayerModel();
                newPlayerModel.Initialize(sourceTeam.m_PlayerModelList[i], a_CurrentTeamModel, true);
                a_CurrentTeamModel.AddPlayerModel( newPlayerModel);
                TeamModelSort.AddPlayerToOrder( a_FirstTeam ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model, 1);

                for ( int j = 0; j < BoardManager.m_BoardViewList.Count; j++)
                {
                    if ( a_FirstTeam)
                    {
                        BoardManager.m_BoardViewList[j].m_TeamView1.AddPlayerViewFromPlayerModel(false, newPlayerModel);
                    }
                    else
                    {
                        BoardManager.m_BoardViewList[j].m_TeamView2.AddPlayerViewFromPlayerModel(false, newPlayerModel);
                    }
                }
                for (int j = 0; j < BoardManager.m_AnimationBoardViewList.Count; j++)
                {
                    if (a_FirstTeam)
                    {
                        BoardManager.m_AnimationBoardViewList[j].m_TeamView1.AddPlayerViewFromPlayerModel(true, newPlayerModel);
                    }
                    else
                    {
                        BoardManager.m_AnimationBoardViewList[j].m_TeamView2.AddPlayerViewFromPlayerModel(true, newPlayerModel);
                    }
                }
            }
        }
        else if (a_CurrentTeamModel.m_PlayerModelList.Count > sourceTeam.m_PlayerModelList.Count)
        {
            int maxNumber = sourceTeam.m_PlayerModelList.Count;
            List<PlayerModel> listPlayersToRemove = new List<PlayerModel>();
            for (int i = sourceTeam.m_PlayerModelList.Count; i < a_CurrentTeamModel.m_PlayerModelList.Count; i++)
            {
                bool bFound = false;
                foreach ( var boardView in BoardManager.m_BoardViewList)
                {
                    if (a_FirstTeam)
                    {
                        if (boardView.m_TeamView1.m_PlayerViewList[BoardManager.m_CurrentTeam1Model.m_TeamSort[i]].m_InField)
                        {
                            bFound = true;
                            break;
                        }
                    }
                    else
                    {
                        if (boardView.m_TeamView2.m_PlayerViewList[BoardManager.m_CurrentTeam2Model.m_TeamSort[i]].m_InField)
                        {
                            bFound = true;
                            break;
                        }
                    }
                }
                if (bFound)
                {
                    int n = maxNumber + 1;
                    string name = DravatiaText.PLAYER_LABEL + " " + n.ToString();
                    a_CurrentTeamModel.m_PlayerModelList[i].Initialize(n.ToString(), name, a_CurrentTeamModel);
                    maxNumber++;
                }
                if (!bFound)
                {
                    listPlayersToRemove.Add(a_CurrentTeamModel.m_PlayerModelList[i]);
                }
            }
            foreach (PlayerModel p in listPlayersToRemove)
            {
                BoardManager.RemovePlayerFromAllBoards(p, a_FirstTeam, false);
                p.DestroyPhoto();
            }
            listPlayersToRemove.Clear();
        }

        a_CurrentTeamModel.LoadPlayersPictures();
        BoardManager.ResetTeamObjects(a_FirstTeam);
        a_CurrentTeamModel.m_TeamSort = TeamModelSort.GenerateOrder(a_CurrentTeamModel.m_PlayerModelList, a_CurrentTeamModel.m_TeamSorting);
        a_CurrentTeamModel.m_TeamSortString = TeamModelSort.GetStringOrder( a_CurrentTeamModel);
        BoardManager.SetEdited( true);

        Resources.UnloadUnusedAssets();
	}

	public static int DefaultTeamModelIndex
	{
		get
		{
			return m_DefaultTeam;
		}
	}

    public static int DefaultOppTeamModelIndex
    {
        get
        {
            return m_OppDefaultTeam;
        }
    }
    public static void LoadTeamLogoFromBinary(TeamModel a_TeamModel)
    {
        if (a_TeamModel.m_TeamLogoImage == null && a_TeamModel.m_TeamLogoImageBin != null)
        {
            Texture2D texture = new Texture2D(UIUtils.DEFAULT_LOGO_WIDTH, UIUtils.DEFAULT_LOGO_HEIGHT);
            texture.LoadImage(a_TeamModel.m_TeamLogoImageBin);
            a_TeamModel.m_TeamLogoImage = texture;
        }
    }

    public static void SortTeamsAlphabetically()
    {
        m_SaveTeamModels.Sort((x, y) => string.Compare(string.IsNullOrEmpty(x.m_TeamStoredName) ? x.m_TeamName : x.m_TeamStoredName,
            string.IsNullOrEmpty(y.m_TeamStoredName) ? y.m_TeamName : y.m_TeamStoredName, StringComparison.OrdinalIgnoreCase));
    }
}
