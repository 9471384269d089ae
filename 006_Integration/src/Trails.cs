/*
 * Keeps a list of TrailView entries, changes them by index, by instance or by target id, and
 * serializes the whole list into one string. Each trail has a single target id, so adding a player
 * to a trail replaces its previous target.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Trails
{
    public List<TrailView> trailList;

    public Trails()
    {
        trailList = new List<TrailView>();
    }

    /// <summary>
    /// The new trail is appended and returned so the caller can set it up in place.
    /// </summary>
    public TrailView AddNewTrail()
    {
        TrailView newTrail = new TrailView();
        trailList.Add(newTrail);

        return newTrail;
    }

    /// <summary>
    /// Copies target, color and visibility into a newly appended trail; its other fields keep their
    /// defaults.
    /// </summary>
    public void CopyTrail(TrailView trailView)
    {
        TrailView newTrail = AddNewTrail();
        newTrail.targetObject = trailView.targetObject;
        newTrail.color = trailView.color;
        newTrail.isVisible = trailView.isVisible;
    }

    /// <summary>
    /// Sets the player as the target of an existing trail
    /// </summary>
    public TrailView AddPlayerToTrail(int trailIndex, Guid playerGuid)
    {
        // An index outside the list throws ArgumentOutOfRangeException.
        trailList[trailIndex].AddObject(playerGuid);

        return trailList[trailIndex];
    }

    /// <summary>
    /// Adds a player to an existing trail
    /// </summary>
    public TrailView AddPlayerToTrail(TrailView trail, Guid playerGuid)
    {
        // Matching is by reference, since TrailView doesn't override Equals; a trail not in this
        // list gives null.
        var index = trailList.IndexOf(trail);
        if(index != -1)
        {
            AddPlayerToTrail(index, playerGuid);
            return trail;
        }

        return null;
    }

    public TrailView RemovePlayerFromTrail(int trailIndex, Guid playerGuid)
    {
        trailList[trailIndex].RemovePlayer(playerGuid);

        return trailList[trailIndex];
    }

    public void RemovePlayerFromAllTrails(Guid playerGuid)
    {
        for (int i = 0; i < trailList.Count; i++)
        {
            RemovePlayerFromTrail(i, playerGuid);
        }
    }

    /// <summary>
    /// Retargets every trail whose target equals currentPlayer.
    /// </summary>
    public void SwitchPlayerInAllGodfingers(Guid currentPlayer, Guid newPlayer)
    {
        for (int i = 0; i < trailList.Count; i++)
        {
            if (trailList[i].targetObject.Equals(currentPlayer))
            {
                trailList[i].targetObject = newPlayer;
            }
        }
    }

    /// <summary>
    /// Removes the Trail from the list, applying cleaning anything required before.
    /// </summary>
    public void RemoveTrail(TrailView trail)
    {
        var index = trailList.IndexOf(trail);
        if (index != -1)
        {
            trailList[index].Clear();
            trailList.Remove(trail);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < trailList.Count; i++)
        {
            trailList[i].Clear();
        }

        trailList.Clear();
    }

    public string GetTrailsString()
    {
        string trailsString = "";
        for (int i = 0; i < trailList.Count; ++i)
        {
            // Each entry reads target:r,g,b,a:visible:duration, e.g. "<guid>:0,0,1,1:True:0.25"
            // for a visible blue trail.
            string trailString = trailList[i].targetObject + ":" + FormatColorToString(trailList[i].color) + ":" + trailList[i].isVisible + ":" + trailList[i].duration;

            // The separator is left out only before the first entry.
            string separator = string.IsNullOrEmpty(trailsString) ? "" : ";";
            trailsString += separator + trailString;
        }

        return trailsString;
    }

    private string FormatColorToString(Color color)
    {
        // Uses the invariant culture, so the decimal separator is always '.'.
        return color.r.ToString(CultureInfo.InvariantCulture) + "," + color.g.ToString(CultureInfo.InvariantCulture) + "," + color.b.ToString(CultureInfo.InvariantCulture) + "," + color.a.ToString(CultureInfo.InvariantCulture);
    }
}
