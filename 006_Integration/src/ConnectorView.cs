/*
 * Holds one connector as an ordered list of player GUIDs plus display settings. GetConnectorString
 * joins the GUIDs with ";". GetPlayerModels resolves each GUID against team 1 and then team 2 of
 * BoardManager, and GetPlayerViews maps those models to their views.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ConnectorView {
	public List<Guid> playerList;
	public bool isVisible;		
	public float width = 1.0f;

	public int startIndex = 0;
	public int endIndex = -1;
	
	public Color color = Color.blue;

	public ConnectorView() : base() {
		playerList = new List<Guid>();
	}
	
	public void AddPlayer(Guid player){
		playerList.Add(player);
	}
	
	/// <summary>
	/// List.Remove drops only the first matching GUID, whereas SwitchPlayer replaces every one.
	/// </summary>
	public void RemovePlayer(Guid player){
		playerList.Remove(player);
	}	

	public void SwitchPlayer(Guid oldValue, Guid newValue){
		int i = 0;	
		// Replaces every occurrence, not only the first; searching resumes just after the
		// replaced position, so it moves on.
		i = playerList.IndexOf(oldValue, i);
	    while (i != -1)
	    {
			playerList[i] = newValue;
	        i = playerList.IndexOf(oldValue, i + 1);
	    }
	}	
	
	public void Clear(){
		// After Clear the list is null, so the other methods throw until a new list is assigned.
		playerList = null;
	}
		
	public string GetConnectorString(){
		string connectorString = "";
		for(int i = 0; i < playerList.Count; i++){
			if(!String.IsNullOrEmpty(connectorString))
				connectorString += ";";
			
			connectorString += playerList[i].ToString();
		}
		
		return connectorString;	
	}
	
	public PlayerModel[] GetPlayerModels(){	
		List<PlayerModel> players = new List<PlayerModel>();
								
		for(int i = 0; i < playerList.Count; i++){
			PlayerModel pm = BoardManager.m_CurrentTeam1Model.GetPlayerByGuid(playerList[i]);
			// GUIDs found in neither team are skipped, so the array can be shorter than
			// playerList. A GUID present in both teams resolves to team 1.
			if(pm == null){
				pm = BoardManager.m_CurrentTeam2Model.GetPlayerByGuid(playerList[i]);
				if(pm == null){
					continue;
				}
			}
			
			players.Add(pm);
		}
				
		return players.ToArray();
	}	
	
	public PlayerView[] GetPlayerViews(){
		PlayerModel[] playerModels = GetPlayerModels();
		PlayerView[] playerViews = new PlayerView[playerModels.Length];
		
		for(int i = 0; i < playerModels.Length; i++){
			playerViews[i] = (PlayerView)GameObjectManager.GetAssociatedObjectView(playerModels[i]);
		}
		
		return playerViews;
	}
}
