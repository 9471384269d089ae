using System;
using UnityEngine;

/// <summary>
/// A team's player. The board files (FileSaveManager/FileOpenManager) and the stored teams' CSV
/// (StoredTeamsManager) save and read its data fields one by one.
/// </summary>
public class PlayerModel : ObjectModel
{
    /// <summary>
    /// Saved as its number: only 0 to 2 are kept in a file, and the roster's starter toggle state is
    /// cast to it, so STARTER, SUBS, NONE is also the sort order. The CSV of stored teams writes
    /// TEAM1 and TEAM2, the same lineups under the names that format uses. FIRST_PHOTO is the
    /// starting lineup tried first when a formation is applied to a position appearance team, and
    /// LAST_INDEX stands for any lineup.
    /// </summary>
    public enum LineupEnum
    {
        STARTER = 0,
        SUBS = 1,
        NONE = 2,
        LAST_INDEX = 3,
        TEAM1 = STARTER,
        TEAM2 = NONE,
        FIRST_PHOTO = STARTER,
    }

    public class Lineup
    {
        public const LineupEnum Starter = LineupEnum.STARTER;
    }

    /// <summary>
    /// Labels of the skin tones, indexed by m_SkinTone; a board file keeps 0 or 1.
    /// </summary>
    public static readonly string[] SKIN_STRINGS = { "1", "2", "3" };

    public int m_Id;
    public Guid m_InternalPlayerId = Guid.Empty;
    public string m_Name = "";
    public string m_Number = "";
    public string displayName;
    public string m_ShortName;
    public string m_ShortestName;

    /// <summary>
    /// Index into the current sport's SportsPositions.SPORTS_POSITIONS; -1 is none.
    /// </summary>
    public int m_Position = -1;
    public LineupEnum m_Lineup = LineupEnum.NONE;
    public string m_Age = "";
    public string m_Weight = "";
    public string m_Height = "";
    public string m_Notes = "";
    public string m_FC1 = "";
    public string m_FC2 = "";
    public string m_FC3 = "";
    public string m_FC4 = "";
    public int m_SkinTone;
    public Color? bib;

    public Texture2D m_Photo;
    public byte[] m_PlayerImageBin;
    public string m_PlayerImageBin64;

    public PlayerModel() : base(OBJECT_TYPE.PLAYER)
    {
    }

    public void Initialize(string a_strNumber, string a_strName, TeamModel a_parentTeam)
    {
        m_Number = a_strNumber;
        m_Name = a_strName;
        m_TeamModel = a_parentTeam;
        m_Position = -1;
        m_Lineup = LineupEnum.NONE;
    }

    /// <summary>
    /// Copies the source player's data and ids into this player of a_parentTeam; the photo bytes only
    /// when asked.
    /// </summary>
    public void Initialize(PlayerModel a_Source, TeamModel a_parentTeam, bool a_CopyPhoto = false)
    {
        Initialize(a_Source.m_Number, a_Source.m_Name, a_parentTeam);
        m_Id = a_Source.m_Id;
        m_UniqueId = a_Source.m_UniqueId;
        m_InternalPlayerId = a_Source.m_InternalPlayerId;
        m_Position = a_Source.m_Position;
        m_Lineup = a_Source.m_Lineup;
        m_Age = a_Source.m_Age;
        m_Weight = a_Source.m_Weight;
        m_Height = a_Source.m_Height;
        m_Notes = a_Source.m_Notes;
        m_FC1 = a_Source.m_FC1;
        m_FC2 = a_Source.m_FC2;
        m_FC3 = a_Source.m_FC3;
        m_FC4 = a_Source.m_FC4;
        m_SkinTone = a_Source.m_SkinTone;
        bib = a_Source.bib;
        if (a_CopyPhoto)
        {
            m_PlayerImageBin = a_Source.m_PlayerImageBin;
            m_PlayerImageBin64 = a_Source.m_PlayerImageBin64;
        }
    }

    public void DestroyPhoto()
    {
        if (m_Photo != null)
        {
            UnityEngine.Object.Destroy(m_Photo);
            m_Photo = null;
        }
    }

    /// <summary>
    /// First name and the last name's initial, e.g. "Matt S." for "Matt Smith"; a single word stays
    /// as it is.
    /// </summary>
    public string GetShortName()
    {
        string[] words = NameWords();
        return m_ShortName = words.Length < 2 ? m_Name.Trim() : words[0] + " " + words[words.Length - 1][0] + ".";
    }

    /// <summary>
    /// The last name alone.
    /// </summary>
    public string GetShortestName()
    {
        string[] words = NameWords();
        return m_ShortestName = words.Length == 0 ? "" : words[words.Length - 1];
    }

    string[] NameWords()
    {
        return m_Name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// The short form of a position of the current sport: the coach's for its coach position, the
    /// language table's abbreviation where the sport has them, else the position's name. Empty for
    /// no position.
    /// </summary>
    public static string GetPositionAbbreviation(int a_Position)
    {
        int sport = (int)BoardManager.m_CurrentSport;
        string[] names = SportsPositions.SPORTS_POSITIONS[sport];
        if (a_Position < 0 || names == null || a_Position >= names.Length)
        {
            return "";
        }
        if (a_Position == SportsPositions.COACH_POSITION_FOR_SPORT[sport])
        {
            return DravatiaText.SportsPositionsAbbrev.COACH_C;
        }
        string[] abbreviations = SportAbbreviations(BoardManager.m_CurrentSport);
        return a_Position < abbreviations.Length ? abbreviations[a_Position] : names[a_Position];
    }

    public static bool IsStringPositionAbbreviation(string a_String)
    {
        string[] names = SportsPositions.SPORTS_POSITIONS[(int)BoardManager.m_CurrentSport];
        for (int i = 0; names != null && i < names.Length; i++)
        {
            if (GetPositionAbbreviation(i) == a_String)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// In the order of the sport's SportsPositions.SPORTS_POSITIONS.
    /// </summary>
    static string[] SportAbbreviations(BoardManager.SPORTID a_Sport)
    {
        switch (a_Sport)
        {
            case BoardManager.SPORTID.SOCCER:
            case BoardManager.SPORTID.SOCIETY_SOCCER:
                return new[] { DravatiaText.SportsPositionsAbbrev.SOCCER_GOALKEEPER, DravatiaText.SportsPositionsAbbrev.SOCCER_CENTER_BACK,
                    DravatiaText.SportsPositionsAbbrev.SOCCER_SIDE_BACK, DravatiaText.SportsPositionsAbbrev.SOCCER_DEF_MID,
                    DravatiaText.SportsPositionsAbbrev.SOCCER_OFF_MID, DravatiaText.SportsPositionsAbbrev.SOCCER_FORWARD,
                    DravatiaText.SportsPositionsAbbrev.SOCCER_RB, DravatiaText.SportsPositionsAbbrev.SOCCER_LB,
                    DravatiaText.SportsPositionsAbbrev.SOCCER_CM, DravatiaText.SportsPositionsAbbrev.SOCCER_W };
            case BoardManager.SPORTID.FUTSAL:
                return new[] { DravatiaText.SportsPositionsAbbrev.FUTSAL_GOALKEEPER, DravatiaText.SportsPositionsAbbrev.FUTSAL_DEFENDER,
                    DravatiaText.SportsPositionsAbbrev.FUTSAL_WING, DravatiaText.SportsPositionsAbbrev.FUTSAL_PIVOT };
            case BoardManager.SPORTID.BASKETBALL:
                return new[] { DravatiaText.SportsPositionsAbbrev.BASKET_POINT_GUARD, DravatiaText.SportsPositionsAbbrev.BASKET_SHOOT_GUARD,
                    DravatiaText.SportsPositionsAbbrev.BASKET_SMALL_FORWARD, DravatiaText.SportsPositionsAbbrev.BASKET_POWER_FORWARD,
                    DravatiaText.SportsPositionsAbbrev.BASKET_CENTER };
            default:
                return new string[0];
        }
    }
}

/// <summary>
/// The roster documents' name for the player lineups.
/// </summary>
public class PositionOptions : PlayerModel.Lineup
{
}
