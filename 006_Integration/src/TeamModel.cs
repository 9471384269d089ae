using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public class TeamModel
{
    public enum APPEARANCE
    {
        Name_Number = 0,
        Name = 1,
        Number = 2,
        None = 3,
        Photo_Name_Number = 4,
        Photo_Name = 5,
        Photo_Number = 6,
        Photo_None = 7,
        Position = 8,
        Position_Name = 9,
        Position_Number = 10,
        Position_Name_Number = 11,
        Triangle_Name_Number = 12,
        Triangle_Name = 13,
        Triangle_Number = 14,
        Triangle_None = 15,
        Triangle_Position = 16,
        Shirt_Name_Number = 17,
        Shirt_Name = 18,
        Shirt_Number = 19,
        Shirt_None = 20,
        Shirt_Position = 21,
        X = 22,
        O = 23,
        Triangle_X = 24,
        Triangle_O = 25,
        Shirt_X = 26,
        Shirt_O = 27,
        Shirt_Name_Number_Below = 28,
        PERSONALIZE = 29,
    }

    public enum JERSEY_STYLE
    {
        PLAIN = 0,
        VSTRIPED = 1,
        HSTRIPED = 2,
        DSTRIPED = 3,
        PHOTO = 4,

        AJAX = 5,
        BOCA = 6,
        COXA1 = 7,
        COXA2 = 8,
        GALA1 = 9,
        GALA2 = 10,
        GALA3 = 11,
        SPFC = 12,
        VASCO = 13,
        VELEZ1 = 14,
        VELEZ2 = 15,
        CHESS = 16,
        ONEFOURTH = 17,
        BARCELONA = 18,
        CORINTHIANS =19,
        PORTUGAL = 20,
        PALMEIRAS = 21,
        TRICOLOR = 22,

        MAX_JERSEY = 23,

        PERSONALIZED = 24,
        FANTASY = 25,
        SOLID = PLAIN,
        STRIPEDHORIZONTAL = HSTRIPED,
        NAVYBLUE = BOCA,
    }

    public enum PLAYER_3D_MODEL
    {
        ADULT_MALE = 0,
        ADULT_FEMALE = 1,
        KID_MALE = 2,
        KID_FEMALE = 3,
    }

    public enum SORTING
    {
        position = 0,
        position_reverse = 1,
        name = 2,
        name_reverse = 3,
        number = 4,
        number_reverse = 5,
    }

    public Color m_Color1;
    public Color m_Color2;
    public Color m_Color3;
    public Color m_OutterColor;
    public bool m_GKColorsOverwritten = false;
    public Color m_GKColor1;
    public Color m_GKColor2;
    public Color m_GKColor3;
    public Color m_GKOutterColor;
    public Color m_3dColor1;
    public Color m_3dColor2;
    public Color m_3dColor3;
    public JERSEY_STYLE m_JerseyStyle;
    public JERSEY_STYLE m_3dJerseyStyle;
    public JERSEY_STYLE m_GKJerseyStyle = JERSEY_STYLE.BOCA;
    public bool use2dColorsIn3d = true;
    public PLAYER_3D_MODEL m_3dModel;
    public APPEARANCE m_Appearance;
    public bool animateGoalkeeper = false;
    static public float[] PLAYER_3D_SCALE_TO_MALE = new float[] {1f ,0.9642f, 0.8356f, 0.8201f};
    public string m_TeamName;
    public string m_TeamStoredName;
    public int m_TeamId = -1;
    public Guid m_TeamGuid = Guid.NewGuid();
    public int[] m_TeamSort;
    public string m_TeamSortString;

    public SORTING m_TeamSorting = SORTING.position;
    public List<PlayerModel> m_PlayerModelList;

    public const int TEAM_STARTER_COUNT = 11;
    public const int TEAM_SUBS_COUNT = 8;
    public const int TEAM_MAX_SIZE = 40;

    private static int[] DUMMY_PLAYER_LIST_SIZE;

    public Texture2D m_TeamLogoImage;
    public Sprite m_TeamLogoSprite;
    public byte[] m_TeamLogoImageBin;
    public Sprite m_TeamPreviewSprite;
    public Texture2D m_TeamPreviewTexture;
    public Sprite m_GoalkeeperPreviewSprite;
    public Texture2D m_GoalkeeperPreviewTexture;
    public int m_LastModified;

    public delegate void SetLogoFromPathFinishedDelegate(Texture2D texture);
    private static SetLogoFromPathFinishedDelegate m_SetLogoCallback;

    [DllImport("OSXBundle")]
    private static extern System.IntPtr _systemLanguage();

    public TeamModel()
    {
    }

    public void Initialize(String a_Name, Color a_Color1, Color a_Color2, Color a_Color3, JERSEY_STYLE a_JerseyStyle, APPEARANCE a_Appearance = APPEARANCE.Name_Number)
	{
		m_PlayerModelList = new List<PlayerModel>();
		if(DUMMY_PLAYER_LIST_SIZE == null)
		{
			DUMMY_PLAYER_LIST_SIZE = new int[] { 25, 18, 21, 15, 15, 18, 18, 23, 18 };
		}

        m_TeamName = a_Name;

        m_Color1 = a_Color1;
        m_Color2 = a_Color2;
        m_Color3 = a_Color3;
        // By default, set the same colors for the Goalkeeper
        m_GKColor3 = a_Color1;
        m_GKColor2 = a_Color2;
        m_GKColor1 = a_Color3;
        m_GKColorsOverwritten = false;

        m_JerseyStyle = a_JerseyStyle;
        m_Appearance = a_Appearance;

        m_TeamLogoImage = null;
        m_TeamLogoSprite = null;
    }
    public void Initialize3dSettings(Color color1, Color color2, Color color3, JERSEY_STYLE style, bool use2dColors, bool animateGoalkeeper, PLAYER_3D_MODEL player3dModel)
    {
        this.use2dColorsIn3d = use2dColors;
        this.animateGoalkeeper = animateGoalkeeper;
        m_3dModel = player3dModel;
        m_3dJerseyStyle = style;
        m_3dColor1 = color1;
        m_3dColor2 = color2;
        m_3dColor3 = color3;
    }

    //copy constructor
    public TeamModel(TeamModel a_OriginalTeamModel)
    {
        Initialize(a_OriginalTeamModel.m_TeamName, a_OriginalTeamModel.m_Color1, a_OriginalTeamModel.m_Color2, a_OriginalTeamModel.m_Color3, a_OriginalTeamModel.m_JerseyStyle, a_OriginalTeamModel.m_Appearance);
        Initialize3dSettings(a_OriginalTeamModel.m_3dColor1, a_OriginalTeamModel.m_3dColor2, a_OriginalTeamModel.m_3dColor3, a_OriginalTeamModel.m_3dJerseyStyle, a_OriginalTeamModel.use2dColorsIn3d, a_OriginalTeamModel.animateGoalkeeper, a_OriginalTeamModel.m_3dModel);
        this.m_TeamGuid = a_OriginalTeamModel.m_TeamGuid;
        this.m_LastModified = a_OriginalTeamModel.m_LastModified;

        this.m_GKColor1 = a_OriginalTeamModel.m_GKColor1;
        this.m_GKColor2 = a_OriginalTeamModel.m_GKColor2;
        this.m_GKColor3 = a_OriginalTeamModel.m_GKColor3;
        this.m_GKColorsOverwritten = a_OriginalTeamModel.m_GKColorsOverwritten;
        this.m_GKJerseyStyle = a_OriginalTeamModel.m_GKJerseyStyle;

        if (a_OriginalTeamModel.m_TeamLogoImageBin != null)
        {
            this.m_TeamLogoImageBin = new byte[a_OriginalTeamModel.m_TeamLogoImageBin.Length];
            Array.Copy(a_OriginalTeamModel.m_TeamLogoImageBin, this.m_TeamLogoImageBin, this.m_TeamLogoImageBin.Length);
        }
        else if (a_OriginalTeamModel.m_TeamLogoImage != null)
        {
            this.m_TeamLogoImageBin = a_OriginalTeamModel.m_TeamLogoImage.EncodeToPNG();
        }

        if (a_OriginalTeamModel.m_TeamSort != null)
        {
            this.m_TeamSort = new int[a_OriginalTeamModel.m_TeamSort.Length];
            Array.Copy(a_OriginalTeamModel.m_TeamSort, this.m_TeamSort, a_OriginalTeamModel.m_TeamSort.Length);
        }
        this.m_TeamSortString = a_OriginalTeamModel.m_TeamSortString;

        foreach (PlayerModel pModel in a_OriginalTeamModel.m_PlayerModelList)
        {
            PlayerModel playerModel = new PlayerModel();
            playerModel.Initialize(pModel, this, false);
            if (pModel.m_PlayerImageBin != null)
            {
                if (pModel.m_PlayerImageBin.Length <= 20000 || pModel.m_Photo == null)
                {
                    playerModel.m_PlayerImageBin = new byte[pModel.m_PlayerImageBin.Length];
                    Array.Copy(pModel.m_PlayerImageBin, playerModel.m_PlayerImageBin, pModel.m_PlayerImageBin.Length);
                }
                else
                {
                    playerModel.m_PlayerImageBin = pModel.m_Photo.EncodeToJPG(QualityDefines.PLAYER_PHOTO_JPEG_QUALITY);
                }
            }
            else if (pModel.m_Photo != null)
            {
                playerModel.m_PlayerImageBin = pModel.m_Photo.EncodeToJPG(QualityDefines.PLAYER_PHOTO_JPEG_QUALITY);
            }

            m_PlayerModelList.Add(playerModel);
        }
    }

    public void ResetGKColors(bool resetStyle = false)
    {
        m_GKColor3 = m_Color1;
        m_GKColor2 = m_Color2;
        m_GKColor1 = m_Color3;
        m_GKColorsOverwritten = false;
        if (resetStyle)
        {
            m_GKJerseyStyle = JERSEY_STYLE.BOCA;
        }
    }

    public void AddPlayerModel(PlayerModel model)
    {
        m_PlayerModelList.Add(model);
    }

    public void RemovePlayerModel(PlayerModel model)
    {
        m_PlayerModelList.Remove(model);
    }

    public List<PlayerModel> GetPlayerModelList()
    {
        return m_PlayerModelList;
    }

    public PlayerModel[] GetPlayerModelArray()
    {
        return m_PlayerModelList.ToArray();
    }

    public PlayerModel[] GetSortedPlayerModelList()
    {
        PlayerModel[] sortedArray = new PlayerModel[m_PlayerModelList.Count];
        for(int i = 0; i < m_TeamSort.Length; ++i)
        {
            sortedArray[i] = m_PlayerModelList[m_TeamSort[i]];
        }
        return sortedArray;
    }

    public PlayerModel GetPlayerByGuid(Guid guid)
    {
        return m_PlayerModelList.Find((x) => x.m_UniqueId.Equals(guid));
    }

    public static TeamModel GenerateDummyTeam(bool a_FirstTeam)
    {
        if (BoardManager.m_CurrentSport == BoardManager.SPORTID.BASKETBALL)
        {
            return GenerateDummyTeamBasket(a_FirstTeam);
        }
        else if (BoardManager.m_CurrentSport == BoardManager.SPORTID.HANDBALL)
        {
            return GenerateDummyTeamHandball(a_FirstTeam);
        }
        else if (BoardManager.m_CurrentSport == BoardManager.SPORTID.FUTSAL)
        {
            return GenerateDummyTeamFutsal(a_FirstTeam);
        }
        else if (BoardManager.m_CurrentSport == BoardManager.SPORTID.VOLLEY)
        {
            return GenerateDummyTeamVolley(a_FirstTeam);
        }
        else if (BoardManager.m_CurrentSport == BoardManager.SPORTID.ICE_HOCKEY)
        {
            return GenerateDummyTeamHockey(a_FirstTeam);
        }
        else if (BoardManager.m_CurrentSport == BoardManager.SPORTID.INLINE_HOCKEY || BoardManager.m_CurrentSport == BoardManager.SPORTID.ICE_HOCKEY)
        {
            return GenerateDummyTeamHockey(a_FirstTeam);
        }
        else if (BoardManager.m_CurrentSport == BoardManager.SPORTID.RUGBY)
        {
            return GenerateDummyTeamRugby(a_FirstTeam);
        }
        else 
        {
            return GenerateDummyTeamSoccer(a_FirstTeam);
        }
    }

    public static TeamModel GenerateDummyTeamSoccer(bool a_FirstTeam)
    {
        PlayerModel playerModel;
        TeamModel teamModel = null;

        if (a_FirstTeam == true)
        {
            Color color1 = new Color(85.0f / 255.0f, 160.0f / 255.0f, 213.0f / 255.0f);
            Color color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color3 = new Color(32.0f / 255.0f, 49.0f / 255.0f, 95.0f / 255.0f);

            String a_Name = "Lorvitia Sports";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.VSTRIPED, APPEARANCE.Number);
            teamModel.Initialize3dSettings(color1, color2, color3, JERSEY_STYLE.VSTRIPED, true, true, PLAYER_3D_MODEL.ADULT_MALE);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/lorvitia_team_logo");
        }
        else
        {
            Color color1 = new Color(208.0f / 255.0f, 23.0f / 255.0f, 2.0f / 255.0f);
            Color color2 = new Color(254.0f / 255.0f, 224.0f / 255.0f, 154.0f / 255.0f);
            Color color3 = new Color(19.0f / 255.0f, 4.0f / 255.0f, 1.0f / 255.0f);

            String a_Name = "Jaguar F.C.";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.AJAX, APPEARANCE.Number);
            teamModel.Initialize3dSettings(color1, color2, color3, JERSEY_STYLE.AJAX, true, true, PLAYER_3D_MODEL.ADULT_MALE);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/jaguar_team_logo");
        }

        for (int i = 0; i < DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport]; i++)
        {
            playerModel = new PlayerModel();

            playerModel.Initialize((i + 1).ToString(), DravatiaText.PLAYER_LABEL + " " + (i + 1).ToString(), teamModel);

            if (i < TEAM_STARTER_COUNT)
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.STARTER;
            }
            else if (i < 19)
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.SUBS;
            }

            if (DravatiaManager.GetCurrentLanguage().Contains("Portugu") == true)
            {
                if (i + 1 == 1 || i + 1 == 12 || i + 1 == 22)
                {
                    playerModel.m_Position = 0;
                }
                else if (i + 1 == 2 || i + 1 == 6 || i + 1 == 13 || i + 1 == 14)
                {
                    playerModel.m_Position = 2;
                }
                else if (i + 1 == 3 || i + 1 == 4 || i + 1 == 15 || i + 1 == 16)
                {
                    playerModel.m_Position = 1;
                }
                else if (i + 1 == 5 || i + 1 == 8 || i + 1 == 17 || i + 1 == 18)
                {
                    playerModel.m_Position = 3;
                }
                else if (i + 1 == 7 || i + 1 == 10 || i + 1 == 19 || i + 1 == 20)
                {
                    playerModel.m_Position = 4;
                }
                else if (i + 1 == 9 || i + 1 == 11 || i + 1 == 21 || i + 1 == 23)
                {
                    playerModel.m_Position = 5;
                }
            }
            else
            {
                if (i + 1 == 1 || i + 1 == 12 || i + 1 == 22)
                {
                    playerModel.m_Position = 0;
                }
                else if (i + 1 == 2 || i + 1 == 3 || i + 1 == 13 || i + 1 == 14)
                {
                    playerModel.m_Position = 2;
                }
                else if (i + 1 == 4 || i + 1 == 5 || i + 1 == 15 || i + 1 == 16)
                {
                    playerModel.m_Position = 1;
                }
                else if (i + 1 == 6 || i + 1 == 8 || i + 1 == 17 || i + 1 == 18)
                {
                    playerModel.m_Position = 3;
                }
                else if (i + 1 == 7 || i + 1 == 10 || i + 1 == 19 || i + 1 == 20)
                {
                    playerModel.m_Position = 4;
                }
                else if (i + 1 == 9 || i + 1 == 11 || i + 1 == 21 || i + 1 == 23)
                {
                    playerModel.m_Position = 5;
                }
            }

            teamModel.AddPlayerModel(playerModel);

            if(i == DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport] - 1 && VersionUtils.CompareVersionAToB(Application.version, "5.5.0") >= 0)
            {
                playerModel = new PlayerModel();
                playerModel.Initialize(DravatiaText.SportsPositionsAbbrev.COACH_C, DravatiaText.SportsPositions.POSITIONS_COACH, teamModel);
                teamModel.AddPlayerModel(playerModel);
                playerModel.m_Lineup = PlayerModel.LineupEnum.SUBS;
                playerModel.m_Position = 10;
            }
        }

        TeamModelSort.ResetOrder(teamModel);
        return teamModel;
    }

    public static TeamModel GenerateDummyTeamFutsal(bool a_FirstTeam)
    {
        PlayerModel playerModel;
        TeamModel teamModel = null;

        if (a_FirstTeam == true)
        {
            Color color1 = new Color(85.0f / 255.0f, 160.0f / 255.0f, 213.0f / 255.0f);
            Color color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color3 = new Color(32.0f / 255.0f, 49.0f / 255.0f, 95.0f / 255.0f);

            String a_Name = "Lorvitia Sports";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.VSTRIPED, APPEARANCE.Number);
            teamModel.Initialize3dSettings(color1, color2, color3, JERSEY_STYLE.VSTRIPED, true, true, PLAYER_3D_MODEL.ADULT_MALE);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/lorvitia_team_logo");
        }
        else
        {
            Color color1 = new Color(208.0f / 255.0f, 23.0f / 255.0f, 2.0f / 255.0f);
            Color color2 = new Color(254.0f / 255.0f, 224.0f / 255.0f, 154.0f / 255.0f);
            Color color3 = new Color(19.0f / 255.0f, 4.0f / 255.0f, 1.0f / 255.0f);

            String a_Name = "Jaguar F.C.";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.AJAX, APPEARANCE.Number);
            teamModel.Initialize3dSettings(color1, color2, color3, JERSEY_STYLE.AJAX, true, true, PLAYER_3D_MODEL.ADULT_MALE);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/jaguar_team_logo");
        }

        for (int i = 0; i < DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport]; i++)
        {
            playerModel = new PlayerModel();

            playerModel.Initialize((i + 1).ToString(), DravatiaText.PLAYER_LABEL + " " + (i + 1).ToString(), teamModel);

            if (i < BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport])
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.STARTER;
            }

            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 0)
            {
                playerModel.m_Position = 0;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 1)
            {
                playerModel.m_Position = 1;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 2 || (i % 5) == 3)
            {
                playerModel.m_Position = 2;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 4)
            {
                playerModel.m_Position = 3;
            }

            teamModel.AddPlayerModel(playerModel);

            if (i == DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport] - 1 && VersionUtils.CompareVersionAToB(Application.version, "5.5.0") >= 0)
            {
                playerModel = new PlayerModel();
                playerModel.Initialize(DravatiaText.SportsPositionsAbbrev.COACH_C, DravatiaText.SportsPositions.POSITIONS_COACH, teamModel);
                teamModel.AddPlayerModel(playerModel);
                playerModel.m_Lineup = PlayerModel.LineupEnum.NONE;
                playerModel.m_Position = SportsPositions.COACH_POSITION_FOR_SPORT[(int)BoardManager.m_CurrentSport];
            }
        }

        TeamModelSort.ResetOrder(teamModel);
        return teamModel;
    }

    public static TeamModel GenerateDummyTeamBasket(bool a_FirstTeam)
    {
        PlayerModel playerModel;
        TeamModel teamModel = null;

        if (a_FirstTeam == true)
        {
            Color color1 = new Color(85.0f / 255.0f, 160.0f / 255.0f, 213.0f / 255.0f);
            Color color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color3 = new Color(32.0f / 255.0f, 49.0f / 255.0f, 95.0f / 255.0f);

            String a_Name = "Lorvitia Sports";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.VSTRIPED, APPEARANCE.Position);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/lorvitia_team_logo");
        }
        else
        {
            Color color1 = new Color(208.0f / 255.0f, 23.0f / 255.0f, 2.0f / 255.0f);
            Color color2 = new Color(254.0f / 255.0f, 224.0f / 255.0f, 154.0f / 255.0f);
            Color color3 = new Color(19.0f / 255.0f, 4.0f / 255.0f, 1.0f / 255.0f);

            String a_Name = "Jaguar";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.AJAX, APPEARANCE.Position);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/jaguar_team_logo");
        }

        for (int i = 0; i < DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport]; i++)
        {
            playerModel = new PlayerModel();

            playerModel.Initialize((i + 1).ToString(), DravatiaText.PLAYER_LABEL + " " + (i + 1).ToString(), teamModel);

            if (i < BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport])
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.STARTER;
            }

            playerModel.m_Position = i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport];

            teamModel.AddPlayerModel(playerModel);

            if (i == DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport] - 1 && VersionUtils.CompareVersionAToB(Application.version, "5.5.0") >= 0)
            {
                playerModel = new PlayerModel();
                playerModel.Initialize(DravatiaText.SportsPositionsAbbrev.COACH_C, DravatiaText.SportsPositions.POSITIONS_COACH, teamModel);
                teamModel.AddPlayerModel(playerModel);
                playerModel.m_Lineup = PlayerModel.LineupEnum.SUBS;
                playerModel.m_Position = SportsPositions.COACH_POSITION_FOR_SPORT[(int)BoardManager.m_CurrentSport];
            }
        }

        TeamModelSort.ResetOrder(teamModel);
        return teamModel;
    }

    public static TeamModel GenerateDummyTeamHockey(bool a_FirstTeam)
    {
        PlayerModel playerModel;
        TeamModel teamModel = null;

        if (a_FirstTeam == true)
        {
            Color color1 = new Color(85.0f / 255.0f, 160.0f / 255.0f, 213.0f / 255.0f);
            Color color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color3 = new Color(32.0f / 255.0f, 49.0f / 255.0f, 95.0f / 255.0f);

            String a_Name = "Lorvitia Sports";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.VSTRIPED, APPEARANCE.Name_Number);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/lorvitia_team_logo");
        }
        else
        {
            Color color1 = new Color(150.0f / 255.0f, 202.0f / 255.0f, 249.0f / 255.0f);
            Color color2 = new Color(1.0f / 255.0f, 70.0f / 255.0f, 112.0f / 255.0f);
            Color color3 = new Color(255.0f / 255.0f, 235.0f / 255.0f, 149.0f / 255.0f);

            String a_Name = "Jaguar F.C.";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.DSTRIPED, APPEARANCE.Name_Number);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/jaguar_team_logo");
        }

        for (int i = 0; i < DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport]; i++)
        {
            playerModel = new PlayerModel();

            playerModel.Initialize((i + 1).ToString(), DravatiaText.PLAYER_LABEL + " " + (i + 1).ToString(), teamModel);

            if (i < BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport])
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.STARTER;
            }

            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 0)
            {
                playerModel.m_Position = 0;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 1 || (i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 2)
            {
                playerModel.m_Position = 1;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 5 || (i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 3 || (i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 4)
            {
                playerModel.m_Position = 2;
            }

            teamModel.AddPlayerModel(playerModel);
        }

        TeamModelSort.ResetOrder(teamModel);
        return teamModel;
    }

    public static TeamModel GenerateDummyTeamRugby(bool a_FirstTeam)
    {
        PlayerModel playerModel;
        TeamModel teamModel = null;

        if (a_FirstTeam == true)
        {
            Color color1 = new Color(1.0f / 255.0f, 78.0f / 255.0f, 148.0f / 255.0f);
            Color color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color3 = new Color(1.0f / 255.0f, 138.0f / 255.0f, 94.0f / 255.0f);

            String a_Name = "Lorvitia Sports";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.PLAIN, APPEARANCE.Name_Number);
        }
        else
        {
            Color color1 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color2 = new Color(1.0f / 255.0f, 38.0f / 255.0f, 214.0f / 255.0f);
            Color color3 = new Color(80.0f / 255.0f, 157.0f / 255.0f, 235.0f / 255.0f);

            String a_Name = "Jaguar F.C.";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.VSTRIPED, APPEARANCE.Name_Number);
        }

        for (int i = 0; i < DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport]; i++)
        {
            playerModel = new PlayerModel();

            playerModel.Initialize((i + 1).ToString(), DravatiaText.PLAYER_LABEL + " " + (i + 1).ToString(), teamModel);

            if (i < BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport])
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.STARTER;
            }

            if (i < BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport])
            {
                if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) < 4)
                {
                    playerModel.m_Position = (i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]);
                }
                else if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 4)
                {
                    playerModel.m_Position = 3;
                }
                else if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 5)
                {
                    playerModel.m_Position = 4;
                }
                else
                {
                    playerModel.m_Position = ((i - 2) % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]);
                }
            }

            teamModel.AddPlayerModel(playerModel);
        }

        TeamModelSort.ResetOrder(teamModel);
        return teamModel;
    }

    public static TeamModel GenerateDummyTeamHandball(bool a_FirstTeam)
    {
        PlayerModel playerModel;
        TeamModel teamModel = null;

        if (a_FirstTeam == true)
        {
            Color color1 = new Color(1.0f / 255.0f, 78.0f / 255.0f, 148.0f / 255.0f);
            Color color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color3 = new Color(1.0f / 255.0f, 138.0f / 255.0f, 94.0f / 255.0f);

            String a_Name = "Lorvitia Sports";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.PLAIN, APPEARANCE.Name_Number);
        }
        else
        {
            Color color1 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color2 = new Color(1.0f / 255.0f, 38.0f / 255.0f, 214.0f / 255.0f);
            Color color3 = new Color(80.0f / 255.0f, 157.0f / 255.0f, 235.0f / 255.0f);

            String a_Name = "Jaguar F.C.";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.VSTRIPED, APPEARANCE.Name_Number);
        }

        for (int i = 0; i < DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport]; i++)
        {
            playerModel = new PlayerModel();

            playerModel.Initialize((i + 1).ToString(), DravatiaText.PLAYER_LABEL + " " + (i + 1).ToString(), teamModel);

            if (i < BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport])
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.STARTER;
            }

            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 0)
            {
                playerModel.m_Position = 0;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 1 || (i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 2)
            {
                playerModel.m_Position = 1;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 3 || (i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 4)
            {
                playerModel.m_Position = 2;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 5)
            {
                playerModel.m_Position = 3;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 6)
            {
                playerModel.m_Position = 4;
            }

            teamModel.AddPlayerModel(playerModel);
        }

        TeamModelSort.ResetOrder(teamModel);
        return teamModel;
    }

    public static TeamModel GenerateDummyTeamVolley(bool a_FirstTeam)
    {
        PlayerModel playerModel;
        TeamModel teamModel = null;

        if (a_FirstTeam == true)
        {
            Color color1 = new Color(85.0f / 255.0f, 160.0f / 255.0f, 213.0f / 255.0f);
            Color color2 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);
            Color color3 = new Color(32.0f / 255.0f, 49.0f / 255.0f, 95.0f / 255.0f);

            String a_Name = "Lorvitia Sports";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.VSTRIPED, APPEARANCE.Name_Number);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/lorvitia_team_logo");
        }
        else
        {
            Color color1 = new Color(150.0f / 255.0f, 202.0f / 255.0f, 249.0f / 255.0f);
            Color color2 = new Color(1.0f / 255.0f, 70.0f / 255.0f, 112.0f / 255.0f);
            Color color3 = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);

            String a_Name = "Jaguar F.C.";

            teamModel = new TeamModel();
            teamModel.Initialize(a_Name, color1, color2, color3, JERSEY_STYLE.DSTRIPED, APPEARANCE.Name_Number);
            teamModel.m_TeamLogoImage = (Texture2D)Resources.Load("UI/Textures/jaguar_team_logo");
        }

        for (int i = 0; i < DUMMY_PLAYER_LIST_SIZE[(int)BoardManager.m_CurrentSport]; i++)
        {
            playerModel = new PlayerModel();

            playerModel.Initialize((i + 1).ToString(), DravatiaText.PLAYER_LABEL + " " + (i + 1).ToString(), teamModel);

            if (i < BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport])
            {
                playerModel.m_Lineup = PlayerModel.LineupEnum.STARTER;
            }

            if((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 0)
            {
                playerModel.m_Position = 0;
            }
            if((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 1 || (i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 4)
            {
                playerModel.m_Position = 1;
            }
            if((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 2)
            {
                playerModel.m_Position = 2;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 3)
            {
                playerModel.m_Position = 3;
            }
            if ((i % BoardManager.NUMBER_OF_PLAYERS_BY_SPORT[(int)BoardManager.m_CurrentSport]) == 5)
            {
                playerModel.m_Position = 4;
            }

            teamModel.AddPlayerModel(playerModel);
        }

        TeamModelSort.ResetOrder(teamModel);
        return teamModel;
    }

    // Has to be done this way for multiplatform support
    public static void GetLogoTextureFromPath(string a_Path, int a_Width, int a_Height, SetLogoFromPathFinishedDelegate a_Callback) {
        m_SetLogoCallback = a_Callback;
#if UNITY_IOS && !UNITY_EDITOR
        FileManager.GetTeamLogoTextureFromPath(a_Path, a_Width, a_Height, "TeamModel", "textureLoaded", "textureLoadFailed");
#endif
#if UNITY_ANDROID && !UNITY_EDITOR
        PhotoManagerAndroid.SharedInstance.GetTeamLogoTextureFromPath(a_Path, a_Width, a_Height, "TeamModel", "textureLoaded", "textureLoadFailed");
#endif
    }

    public void SetLogo(Texture2D a_Texture) {
        m_TeamLogoImage = a_Texture;
        m_TeamLogoImageBin = null;
    }

    public static void textureLoaded(Texture2D texture) {
        if (m_SetLogoCallback != null) {
            m_SetLogoCallback(texture);
        }
    }

    public static void textureLoadFailed(string error) {
        if (m_SetLogoCallback != null) {
            m_SetLogoCallback(null);
        }
    }

    public void ResetTeamPreviewSprite()
    {
        m_TeamPreviewSprite = null;
    }

    public Sprite GetTeamLogoSprite()
    {
        if (m_TeamLogoSprite == null)
        {
            if (m_TeamLogoImage == null)
            {
                m_TeamLogoImage = new Texture2D(UIUtils.DEFAULT_LOGO_WIDTH, UIUtils.DEFAULT_LOGO_HEIGHT, TextureFormat.ARGB32, false);
                m_TeamLogoImage.anisoLevel = QualityDefines.defaultMedResAnisoLevel;
                m_TeamLogoImage.filterMode = QualityDefines.defaultMedResFilterMode;
                if (m_TeamLogoImageBin != null)
                {
                    m_TeamLogoImage.LoadImage(m_TeamLogoImageBin);
                }
            }
            m_TeamLogoSprite = Sprite.Create(m_TeamLogoImage, new Rect(0, 0, m_TeamLogoImage.width, m_TeamLogoImage.height), new Vector2(0.5f, 0.5f), 128f);
        }

        return m_TeamLogoSprite;
    }

    public bool CanShowPlayerName()
    {
        switch (m_Appearance)
        {
            case APPEARANCE.Name:
            case APPEARANCE.Name_Number:
            case APPEARANCE.Photo_Name:
            case APPEARANCE.Photo_Name_Number:
            case APPEARANCE.Position_Name:
            case APPEARANCE.Position_Name_Number:
            case APPEARANCE.Triangle_Name:
            case APPEARANCE.Triangle_Name_Number:
            case APPEARANCE.Shirt_Name:
            case APPEARANCE.Shirt_Name_Number:
            case APPEARANCE.Shirt_Name_Number_Below:
            {
                return true;
            }
        }

        return false;
    }
    public bool CanShowPlayerNumber()
    {
        return IsAppearanceWithNumberTexture(m_Appearance);
    }
    public bool CanShowPlayerNumberOnTag()
    {
        return IsAppearanceWithNumberOnNameTag(m_Appearance);
    }

    public bool IsPhotoAppearance()
    {
        return m_Appearance == APPEARANCE.Photo_Name_Number || m_Appearance == APPEARANCE.Photo_Name || m_Appearance == APPEARANCE.Photo_Number || m_Appearance == APPEARANCE.Photo_None;
    }

    public static bool IsPhotoAppearance(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Photo_Name_Number || appearance == APPEARANCE.Photo_Name || appearance == APPEARANCE.Photo_Number || appearance == APPEARANCE.Photo_None;
    }

    public bool IsPositionAppearance()
    {
        return IsPositionAppearance(m_Appearance);
    }

    public static bool IsPositionAppearance(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Position || appearance == APPEARANCE.Triangle_Position || appearance == APPEARANCE.Shirt_Position;
    }

    public static bool IsXOAppearance(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.X || appearance == APPEARANCE.O || appearance == APPEARANCE.Triangle_X || appearance == APPEARANCE.Triangle_O || appearance == APPEARANCE.Shirt_X || appearance == APPEARANCE.Shirt_O;
    }

    public static bool IsX(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.X || appearance == APPEARANCE.Triangle_X || appearance == APPEARANCE.Shirt_X;
    }

    public static bool IsO(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.O || appearance == APPEARANCE.Triangle_O || appearance == APPEARANCE.Shirt_O;
    }

    public bool IsTriangleAppearance()
    {
        return IsTriangleAppearance(m_Appearance);
    }

    public static bool IsTriangleAppearance(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Triangle_Name_Number || appearance == APPEARANCE.Triangle_Name || appearance == APPEARANCE.Triangle_Number
            || appearance == APPEARANCE.Triangle_None || appearance == APPEARANCE.Triangle_Position || appearance == APPEARANCE.Triangle_X || appearance == APPEARANCE.Triangle_O;
    }

    public static bool IsRoundAppearance(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Name_Number || appearance == APPEARANCE.Name || appearance == APPEARANCE.Number
            || appearance == APPEARANCE.None || appearance == APPEARANCE.Position || appearance == APPEARANCE.X || appearance == APPEARANCE.O;
    }

    public bool IsShirtAppearance()
    {
        return IsShirtAppearance(m_Appearance);
    }

    public static bool IsShirtAppearance(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Shirt_Name || appearance == APPEARANCE.Shirt_Name_Number || appearance == APPEARANCE.Shirt_Name_Number_Below || appearance == APPEARANCE.Shirt_Number
            || appearance == APPEARANCE.Shirt_None || appearance == APPEARANCE.Shirt_Position || appearance == APPEARANCE.Shirt_X || appearance == APPEARANCE.Shirt_O;
    }

    public static bool IsAppearanceWithNumberTexture(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Name_Number || appearance == APPEARANCE.Number || appearance == APPEARANCE.Photo_Name_Number || appearance == APPEARANCE.Photo_Number
            || appearance == APPEARANCE.Position || appearance == APPEARANCE.Triangle_Name_Number || appearance == APPEARANCE.Triangle_Number || appearance == APPEARANCE.Triangle_Position
            || appearance == APPEARANCE.Shirt_Name_Number || appearance == APPEARANCE.Shirt_Number || appearance == APPEARANCE.Shirt_Position || appearance == APPEARANCE.X || appearance == APPEARANCE.O
            || appearance == APPEARANCE.Triangle_X || appearance == APPEARANCE.Triangle_O || appearance == APPEARANCE.Shirt_X || appearance == APPEARANCE.Shirt_O;
    }

    public static bool IsAppearanceWithNameTag(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Name_Number || appearance == APPEARANCE.Name || appearance == APPEARANCE.Photo_Name_Number || appearance == APPEARANCE.Photo_Name
            || appearance == APPEARANCE.Photo_Number || appearance == APPEARANCE.Triangle_Name_Number || appearance == APPEARANCE.Triangle_Name || appearance == APPEARANCE.Shirt_Name_Number
            || appearance == APPEARANCE.Shirt_Name || appearance == APPEARANCE.Shirt_Name_Number_Below;
    }

    public static bool IsAppearanceWithNumberOnNameTag(APPEARANCE appearance)
    {
        return appearance == APPEARANCE.Photo_Name_Number || appearance == APPEARANCE.Photo_Number || appearance == APPEARANCE.Shirt_Name_Number_Below;
    }

    public void LoadPlayersPictures()
    {
        for(int i = 0; i < m_PlayerModelList.Count; ++i)
        {
            if(m_PlayerModelList[i].m_Photo == null && m_PlayerModelList[i].m_PlayerImageBin != null)
            {
                m_PlayerModelList[i].m_Photo = new Texture2D(FileManagerSettings.PLAYER_MODEL_PHOTO_WIDTH, FileManagerSettings.PLAYER_MODEL_PHOTO_HEIGHT, TextureFormat.RGB24, false);
                m_PlayerModelList[i].m_Photo.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
                m_PlayerModelList[i].m_Photo.filterMode = QualityDefines.defaultHiResFilterMode;
                m_PlayerModelList[i].m_Photo.LoadImage(m_PlayerModelList[i].m_PlayerImageBin);
                if(m_PlayerModelList[i].m_PlayerImageBin.Length > 20000)
                {
                    m_PlayerModelList[i].m_PlayerImageBin = null;
                }
            }
        }
    }

    public Color[] GetColorArray()
    {
        return new Color[] { m_Color1, m_Color2, m_Color3 };
    }
}
