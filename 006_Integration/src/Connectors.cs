/*
 * Keeps a board's connectors in one list. New connectors are appended, copies are rebuilt from
 * another connector, and player GUID removals or swaps are applied to every connector.
 * GetConnectorsStrings flattens the list into four parallel strings for players, colors,
 * visibility and index ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Connectors {	
	public List<ConnectorView> connectors;
		
	public Connectors(){
		connectors = new List<ConnectorView>();		
	}
	
	public ConnectorView AddNewConnector(){			
		ConnectorView connectorView = new ConnectorView();
		connectors.Add(connectorView);	
		
		return connectorView;
	}
	
	/// <summary>
	/// Width, startIndex and endIndex are not copied, so the copy keeps the defaults 1, 0 and -1.
	/// </summary>
	public void CopyConnector(ConnectorView connectorView) {
		ConnectorView newConnectorView = AddNewConnector();
		for (int v=0; v<connectorView.playerList.Count; v++)
			newConnectorView.AddPlayer(connectorView.playerList[v]);
		
		newConnectorView.color = connectorView.color;
		newConnectorView.isVisible = connectorView.isVisible;				
	}
	
	/// <summary>
	/// The index is not range-checked here; an out-of-range value makes the List indexer throw.
	/// </summary>
	public ConnectorView AddPlayerToConnector(int connectorIndex, Guid playerGuid){
		connectors[connectorIndex].AddPlayer(playerGuid);
		return connectors[connectorIndex];
	}
	
	/// <summary>
	/// Returns null and adds nothing when the connector is not in this list.
	/// </summary>
	public ConnectorView AddPlayerToConnector(ConnectorView connector, Guid playerGuid){
		int connectorIndex = connectors.IndexOf(connector);
		if(connectorIndex != -1){
			AddPlayerToConnector(connectorIndex, playerGuid);
			return connector;
		}
		
		return null;
	}
	
	public ConnectorView RemovePlayerFromConnector(int connectorIndex, Guid playerGuid){
		connectors[connectorIndex].RemovePlayer(playerGuid);
		return connectors[connectorIndex];
	}
	
	public void RemovePlayerFromAllConnectors(Guid playerGuid){		
		for(int i = 0; i < connectors.Count; i++)
			RemovePlayerFromConnector(i, playerGuid);
	}	
		
	public void SwitchPlayerInAllConnectors(Guid currentPlayer, Guid newPlayer){		
		for(int i = 0; i < connectors.Count; i++)
			connectors[i].SwitchPlayer(currentPlayer, newPlayer);
	}	
	
	public void RemoveConnector(ConnectorView connector){
		int index = connectors.IndexOf(connector);		
		if(index != -1){
			// The connector's player list is set to null before the connector leaves the list, so
			// a caller still holding it cannot use it afterwards.
			connectors[index].Clear();
			connectors.Remove(connector);
		}
	}
	
	public void Clear(){
		for(int i = 0; i < connectors.Count; i++)
			connectors[i].Clear();
		
		connectors.Clear();
	}
	
	public string[] GetConnectorsStrings(){
		string connectorsString = "";
		string connectorsColorString = "";		
		string connectorsVisibleString = "";	
		string connectorsScaleString = "";	
			
		// Connectors without players are skipped in all four strings, so positions stay aligned,
		// and ":" separates connectors. Take A with g1 and g2, an empty one, and B with g3, all
		// visible with default indexes. The results are "g1;g2:g3", two colors, "True:True" and
		// "0/-1:0/-1".
		for(int i = 0; i < connectors.Count; i++){
			string connectorString = connectors[i].GetConnectorString();
			if(!String.IsNullOrEmpty(connectorString)){
				if(!String.IsNullOrEmpty(connectorsString)){
					connectorsString += ":";
					connectorsColorString += ":";	
					connectorsVisibleString += ":";
					connectorsScaleString += ":";
				}			
				connectorsString += connectorString;
				connectorsColorString += FormatColorToString(connectors[i].color);
				connectorsVisibleString += connectors[i].isVisible.ToString();
				connectorsScaleString = connectorsScaleString + connectors[i].startIndex.ToString() + "/" + connectors[i].endIndex.ToString();
			}
		}						
		
		return new string[] { connectorsString, connectorsColorString, connectorsVisibleString, connectorsScaleString } ;
	}
			
	private string FormatColorToString(Color color){
		// Uses ToString with the invariant culture, so the decimal separator never clashes with
		// the "," between channels.
		return color.r.ToString(CultureInfo.InvariantCulture) + "," + color.g.ToString(CultureInfo.InvariantCulture) + "," + color.b.ToString(CultureInfo.InvariantCulture) + "," + color.a.ToString(CultureInfo.InvariantCulture);
	}	
}
