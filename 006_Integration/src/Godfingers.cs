/*
 * Keeps a board's godfingers in a list, copies them field by field, moves those of one player to
 * another GUID, and writes them all to one string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Godfingers {
	public List<GodfingerView> godfingerList;
		
	public Godfingers() : base() {
		godfingerList = new List<GodfingerView>();
	}
	
	public GodfingerView AddGodfinger(){			
		GodfingerView godfingerView = new GodfingerView();
		godfingerList.Add(godfingerView);	
		
		return godfingerView;
	}
	
	public void CopyGodfinger(GodfingerView godfingerView)
	{
		GodfingerView godfingerView2 = AddGodfinger();
		godfingerView2.playerGuid = godfingerView.playerGuid;
		godfingerView2.isVisible = godfingerView.isVisible;				
		godfingerView2.color = godfingerView.color;
		godfingerView2.startIndex = godfingerView.startIndex;
		godfingerView2.endIndex = godfingerView.endIndex;
	}
	
	public void RemoveGodfinger(GodfingerView godfingerView){
		godfingerList.Remove(godfingerView);
	}
	
	public void Clear(){
		godfingerList.Clear();
	}

	/// <summary>
	/// Every godfinger of currentPlayer is moved to the new GUID, not only the first.
	/// </summary>
	public void SwitchPlayerInAllGodfingers(Guid currentPlayer, Guid newPlayer)
	{		
		for(int i = 0; i < godfingerList.Count; i++)
		{
			if (godfingerList[i].playerGuid.Equals(currentPlayer))
				godfingerList[i].playerGuid = newPlayer;
		}
	}
	
	/// <summary>
	/// Each entry is written as guid:color:visibility:start/end, with "," inside the color and ";"
	/// between entries, which is the reverse of Connectors. An invisible entry with the default
	/// color reads "&lt;guid&gt;:1,1,1,0.15:False:0/-1". An empty list gives an empty string.
	/// </summary>
	public string GetGodfingersString(){
		string godfingersString = "";
		for(int i = 0; i < godfingerList.Count; i++){
			string godfingerString = godfingerList[i].playerGuid.ToString();

			godfingerString = godfingerString + ":" + FormatColorToString(godfingerList[i].color) + ":" + godfingerList[i].isVisible.ToString() + ":" + godfingerList[i].startIndex.ToString() + "/" + godfingerList[i].endIndex.ToString();
			string sep = "";
			if(string.IsNullOrEmpty(godfingersString))
				sep = "";
			else
				sep = ";";
					
			godfingersString = godfingersString + sep + godfingerString;
		}
		
		return godfingersString;
	}
		
	private string FormatColorToString(Color color){
		return color.r.ToString(CultureInfo.InvariantCulture) + "," + color.g.ToString(CultureInfo.InvariantCulture) + "," + color.b.ToString(CultureInfo.InvariantCulture) + "," + color.a.ToString(CultureInfo.InvariantCulture);
	}	
}
