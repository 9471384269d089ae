/*
 * PlayerBadges records a player's field, captain and hurt flags and their goal, own-goal and card
 * counts. It writes them as a comma-separated "tag:value" string and reads them back, using the
 * private BadgesEnum values as tags. PlayerView adds these badges, a possessed-ball id and an
 * optional bib colour to an animated object view. It also sets the player's starting facing angle
 * from their team.
 */
using UnityEngine;

/// <summary>
/// A player badge is e.g. a goal, a yellow card, being in field or out field, being captain
/// </summary>
public class PlayerBadges
{
    public bool inField;
    public bool outField;
    public bool isCaptain;
    public bool isHurt;

    public int goalCount;
    public int ownGoalCount;
    public int yellowCardCount;
    public int redCardCount;

    public PlayerBadges() { }

    /// <summary>
    /// All eight fields are copied, so later changes to either instance don't affect the other.
    /// </summary>
    public PlayerBadges(PlayerBadges badges)
    {
        inField = badges.inField;
        outField = badges.outField;

        goalCount = badges.goalCount;
        ownGoalCount = badges.ownGoalCount;

        yellowCardCount = badges.yellowCardCount;
        redCardCount = badges.redCardCount;

        isCaptain = badges.isCaptain;
        isHurt = badges.isHurt;
    }

    /// <summary>
    /// Counts matter only when positive, so zero or negative counts mean no badge.
    /// </summary>
    public bool HasBadges()
    {
        bool hasBadges1 = inField || outField;
        bool hasBadges2 = goalCount > 0 || ownGoalCount > 0;
        bool hasBadges3 = yellowCardCount > 0 || redCardCount > 0;
        bool hasBadges4 = isCaptain || isHurt;
        return hasBadges1 || hasBadges2 || hasBadges3 || hasBadges4;
    }

    /// <summary>
    /// These numeric values are the tags that get saved and parsed, so reordering the members
    /// changes the saved format. BADGES_COUNT is never written.
    /// </summary>
    private enum BadgesEnum
    {
        IN_FIELD = 0,
        OUT_FIELD,
        GOAL_COUNT,
        OWN_GOAL_COUNT,
        YELLOW_CARD_COUNT,
        RED_CARD_COUNT,
        CAPTAIN,
        HURT,
        BADGES_COUNT
    }

    /// <summary>
    /// Entries follow enum order: flags are written only when true, counts only when positive, and
    /// a comma goes before every entry except the first. Example: in field, 2 goals and captain
    /// give "0:1,2:2,6:1"; no badges give an empty string.
    /// </summary>
    public string SerializeBadges()
    {
        string s = "";
        if(inField)
        {
            s = ""+((int)BadgesEnum.IN_FIELD)+":1";
        }
        if(outField)
        {
            s += (string.IsNullOrEmpty(s) ? "" : ",") + ((int)BadgesEnum.OUT_FIELD) + ":1";
        }
        if(goalCount > 0)
        {
            s += (string.IsNullOrEmpty(s) ? "" : ",") + ((int)BadgesEnum.GOAL_COUNT) + ":" + goalCount;
        }
        if (ownGoalCount > 0)
        {
            s += (string.IsNullOrEmpty(s) ? "" : ",") + ((int)BadgesEnum.OWN_GOAL_COUNT) + ":" + ownGoalCount;
        }
        if (yellowCardCount > 0)
        {
            s += (string.IsNullOrEmpty(s) ? "" : ",") + ((int)BadgesEnum.YELLOW_CARD_COUNT) + ":" + yellowCardCount;
        }
        if (redCardCount > 0)
        {
            s += (string.IsNullOrEmpty(s) ? "" : ",") + ((int)BadgesEnum.RED_CARD_COUNT) + ":" + redCardCount;
        }
        if (isCaptain)
        {
            s += (string.IsNullOrEmpty(s) ? "" : ",") + ((int)BadgesEnum.CAPTAIN) + ":1";
        }
        if (isHurt)
        {
            s += (string.IsNullOrEmpty(s) ? "" : ",") + ((int)BadgesEnum.HURT) + ":1";
        }
        return s;
    }

    /// <summary>
    /// Fields absent from the string keep their current values, a flag becomes true only for value
    /// 1, and unknown tags are skipped. Parsing stops at the first tag or value that fails to parse
    /// and returns false; entries before it stay applied.
    /// </summary>
    public bool ParseBadges(string badgeStr)
    {
        bool success = true;
        string[] badgeStrings = badgeStr.Split(',');
        for (int i = 0; i < badgeStrings.Length && success; i++)
        {
            string[] elems = badgeStrings[i].Split(':');
            int badgeTag = 0;
            int value = 0;
            success = FileOpenManager.ParseInt(elems[0], out badgeTag);
            if (success)
            {
                success = FileOpenManager.ParseInt(elems[1], out value);
            }
            if (!success) break; // any error will cause this parse to fail

            switch((BadgesEnum)badgeTag)
            {
                case BadgesEnum.IN_FIELD:
                    inField = (value == 1);
                    break;
                case BadgesEnum.OUT_FIELD:
                    outField = (value == 1);
                    break;
                case BadgesEnum.GOAL_COUNT:
                    goalCount = value;
                    break;
                case BadgesEnum.OWN_GOAL_COUNT:
                    ownGoalCount = value;
                    break;
                case BadgesEnum.YELLOW_CARD_COUNT:
                    yellowCardCount = value;
                    break;
                case BadgesEnum.RED_CARD_COUNT:
                    redCardCount = value;
                    break;
                case BadgesEnum.CAPTAIN:
                    isCaptain = (value == 1);
                    break;
                case BadgesEnum.HURT:
                    isHurt = (value == 1);
                    break;
            }
        }

        return success;
    }
}

public class PlayerView : AnimatedObjectView
{
    public PlayerBadges badges = new PlayerBadges();
    public System.Guid possessedBallId;

    public bool overrideBibColor; //replaces the color in shirt.mat on play mode
    public Color? bib = null;

    public PlayerView(PlayerModel a_ObjectModel, bool a_Animated) : base(a_ObjectModel, a_Animated)
    {
        // Team 1 players face 90 degrees, and players of any other team model face 270.
        if (a_ObjectModel.m_TeamModel == BoardManager.m_CurrentTeam1Model)
        {
            m_Angle = 90;
        }
        else
        {
            m_Angle = 270;
        }
        poseIndex = 0;
    }

    /// <summary>
    /// Show/hide player property behaviour
    /// </summary>
    public void SetShowNumber()
    {
        // Both this method and SetShowName pass the model to the same GameObjectManager setup.
        // Nothing happens if the model is not a PlayerModel.
        PlayerModel model = m_ObjectModel as PlayerModel;
        if (model != null)
        {
            GameObjectManager.SetupNumberNamePlayerGameObject(model);
        }
    }
    public void SetShowName()
    {
        PlayerModel model = m_ObjectModel as PlayerModel;
        if (model != null)
        {
            GameObjectManager.SetupNumberNamePlayerGameObject(model);
        }
    }

    public void ReplacePlayerModel(PlayerModel pm)
    {
        // Only the reference changes, so m_ObjectType and isTeam2 follow the new model from this
        // point on.
        this.m_ObjectModel = pm;
    }

    public void SetBibColor(Color color)
    {
        // The override flag is set together with the colour; bib stays null until this is first
        // called.
        overrideBibColor = true;
        bib = color;
    }
}
