/*
 * Holds the player views of one team alongside its TeamModel and keeps them tied to their scene
 * objects through GameObjectManager. The list is built from the model's players when the view is
 * created. After that it is kept in step by adding, inserting and removing views one at a time. It
 * can copy per-player view state to another team by index. It also pushes jersey colour, style and
 * appearance changes into the model, then to the scene objects, but only when something actually
 * changed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamView
{
    public List<PlayerView> m_PlayerViewList;               // List of players associated with the team
    public TeamModel m_TeamModel;                           // TeamModel associated with the team and the player list

    // Constructor
    public TeamView(TeamModel a_TeamModel, bool a_AnimatedBoard)
    {        
        m_PlayerViewList = new List<PlayerView>();
        m_TeamModel = a_TeamModel;
        // The team-1 flag comes from a reference comparison with BoardManager.m_CurrentTeam1Model.
        GeneratePlayerViewListFromTeamModel(a_TeamModel == BoardManager.m_CurrentTeam1Model, a_AnimatedBoard);       
    }

    // Generates a list of players from a team model
    private void GeneratePlayerViewListFromTeamModel(bool a_IsTeamModel1, bool a_AnimatedBoard)
    {
        ObjectGameObject a_PlayerGameObject = null;                     // Game object of the player     
        PlayerView l_PlayerView = null;                                 // Player created for the list

        List<PlayerModel> l_PlayerModelList = m_TeamModel.GetPlayerModelList();


        for (int i = 0; i < l_PlayerModelList.Count; i++)
        {
            l_PlayerView = new PlayerView(l_PlayerModelList[i], a_AnimatedBoard);
            GameObject a_EmpyContainer = GameObjectManager.GetGameObjectFromPlayerModel(l_PlayerModelList[i]);
            if (a_EmpyContainer)
            {
                a_PlayerGameObject = a_EmpyContainer.GetComponentInChildren<ObjectGameObject>();
                l_PlayerView.m_AssociatedGameObject = a_PlayerGameObject.transform.gameObject;
            }
            m_PlayerViewList.Add(l_PlayerView);
        }
    }

    /// <summary>
    /// Index -1 appends; any other value inserts at that position. A missing container is created.
    /// When an ObjectGameObject child is found, it is linked to the view, its badges are set, and
    /// the container becomes the view's associated object.
    /// </summary>
    public void AddPlayerViewFromPlayerModel(bool a_AnimatedBoard, PlayerModel model, int index = -1)
    {

        GameObject a_PlayerContainer = null;          // Containers for the players
        
        a_PlayerContainer = GameObjectManager.GetGameObjectFromPlayerModel(model);            
                    
        ObjectGameObject a_PlayerGameObject = null;     // Game objects of the players   
        PlayerView l_PlayerView = new PlayerView(model, a_AnimatedBoard);          // Player created for the list

        if (index == -1)
            m_PlayerViewList.Add(l_PlayerView);
        else
            m_PlayerViewList.Insert(index, l_PlayerView);

        // If there isn't a container for the player, creates it
        if (a_PlayerContainer == null)
            a_PlayerContainer = GameObjectManager.CreateGameObjectForNewPlayerModel(model);

        // Sets its object view
        a_PlayerGameObject = a_PlayerContainer.GetComponentInChildren<ObjectGameObject>();
        if (a_PlayerGameObject != null)
        {
            // Link the player view with the game object in order to know its position and state
            a_PlayerGameObject.SetObjectView(l_PlayerView);
            a_PlayerGameObject.GetComponentInChildren<PlayerObjectBadges>(true).SetBadges(l_PlayerView);
            l_PlayerView.m_AssociatedGameObject = a_PlayerContainer;            
        }
        
    }

    /// <summary>
    /// Matches on model reference and returns the first hit, or null if no view uses the model.
    /// </summary>
    public ObjectView GetPlayerViewFromPlayerModel(PlayerModel model)
    {
        ObjectView result = null;
        foreach(var player in m_PlayerViewList)
        {
            if(player.m_ObjectModel == model)
            {
                result = player;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Removes only the first view using the model, and does nothing if none does.
    /// </summary>
    public void RemoverPlayerViewFromPlayerModel(ObjectModel model)
    {
        for(int i = 0; i < m_PlayerViewList.Count; i++)
        {
            if (m_PlayerViewList[i].m_ObjectModel == model)
            {
                m_PlayerViewList.RemoveAt(i);
                return;
            }
        }
    }

    // Removes a PlayerView from the list
    public void RemoverPlayerViewFromObjectView(PlayerView a_ObjectView)
    {
        m_PlayerViewList.Remove(a_ObjectView);
    }

    // Copies the data betweeen two teams
    public void CopyTeamViewTo(TeamView l_dstTeam)
    {
        PlayerView l_srcObjectView;
        PlayerView l_dstObjectView;        

        // Pairs players by index up to the destination's count, so the source list needs at least
        // that many entries.
        for (int i = 0; i < l_dstTeam.m_PlayerViewList.Count; i++)
        {
            l_srcObjectView = m_PlayerViewList[i];
            l_dstObjectView = l_dstTeam.m_PlayerViewList[i];

            l_srcObjectView.CopyObjectViewTo(l_dstObjectView);
            // The destination gets its own PlayerBadges built from the source's, instead of
            // sharing the same badge object.
            l_dstObjectView.badges = new PlayerBadges(l_srcObjectView.badges);
            l_dstObjectView.overrideBibColor = l_srcObjectView.overrideBibColor;
            l_dstObjectView.bib = l_srcObjectView.bib;
        }        
    }

    // Updates the team colour and style
    public bool UpdateTeamVisuals(Color a_Color1, Color a_Color2, Color a_Color3, TeamModel.JERSEY_STYLE a_Style, TeamModel.APPEARANCE a_Appearance, bool changedGKApp = false)
    {
        bool l_ColorIsDifferent = IsColorDifferent(a_Color1, m_TeamModel.m_Color1) 
            || IsColorDifferent(a_Color2, m_TeamModel.m_Color2) || IsColorDifferent(a_Color3, m_TeamModel.m_Color3);
        bool l_StyleIsDifferent = a_Style != m_TeamModel.m_JerseyStyle;
        bool l_AppearanceIsDifferent = a_Appearance != m_TeamModel.m_Appearance;

        if (l_ColorIsDifferent || l_StyleIsDifferent || l_AppearanceIsDifferent || changedGKApp)
        {
            m_TeamModel.m_Color1 = a_Color1;
            m_TeamModel.m_Color2 = a_Color2;
            m_TeamModel.m_Color3 = a_Color3;
            m_TeamModel.m_JerseyStyle = a_Style;
            m_TeamModel.m_Appearance = a_Appearance;
            GameObjectManager.UpdateTeamVisuals(this, l_StyleIsDifferent, l_ColorIsDifferent, l_AppearanceIsDifferent, changedGKApp);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Writes and refreshes only when the appearance actually changes, and returns whether it did.
    /// </summary>
    public bool UpdateTeamAppearance(TeamModel.APPEARANCE a_Appearance)
    {
        if (a_Appearance != m_TeamModel.m_Appearance)
        {
            m_TeamModel.m_Appearance = a_Appearance;
            GameObjectManager.UpdateTeamAppearance(this);
            return true;
        }   

        return false;
    }

    // Compares two colours to determine if they are different
    public static bool IsColorDifferent(Color a_Color1, Color a_Color2)
    {
        if (a_Color1.r != a_Color2.r 
            || a_Color1.g != a_Color2.g
            || a_Color1.b != a_Color2.b
            || a_Color1.a != a_Color2.a)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
