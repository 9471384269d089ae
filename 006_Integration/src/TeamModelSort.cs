/*
 * Keeps a team's display order as an array of indices into its player list, plus a matching text
 * form in which each index is followed by a semicolon. Every setter below ends by assigning the
 * array and rebuilding the text from it with GetStringOrder, so the two fields stay in step.
 * Orders come from one of three places: generated by sorting a copy of the players and mapping
 * each back to its original index, parsed from saved text, or patched when players are added or
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

public class TeamModelSort
{
    public int[] m_Team1Sort;
    public int[] m_Team2Sort;
    
    /// <summary>
    /// Rebuilds the order from the team's current sorting mode and refreshes the text form;
    /// SetOrder(string) also falls back to this when parsing fails.
    /// </summary>
    public static void ResetOrder(TeamModel a_TeamModel)
    {
        a_TeamModel.m_TeamSort = GenerateOrder(a_TeamModel.m_PlayerModelList, a_TeamModel.m_TeamSorting);
        a_TeamModel.m_TeamSortString = GetStringOrder(a_TeamModel);
    }
    
    /// <summary>
    /// Parses text in the form GetStringOrder writes, where every entry ends with ';'. For example,
    /// "2;0;1;" with three players yields [2,0,1]. Returns false and regenerates the order if the
    /// text is null or malformed.
    /// </summary>
    public static bool SetOrder(TeamModel a_TeamModel, string a_StringOrder)
    {
        int[] newOrder = new int[a_TeamModel.m_PlayerModelList.Count];
        
        int newOrderIndex = 0;

        bool end = false;
        bool success = true;
        
        int _start = 0;
        if (a_StringOrder == null)
        {
            return false;
        }
        while (!(end || !success))
        {
            // When no further ';' exists, IndexOf gives -1, so the Substring length is negative
            // and throws. The catch turns that into failure; this is also what happens for an
            // empty string.
            int _end = a_StringOrder.IndexOf(';', _start);

            try
            {
                int toSet = int.Parse(a_StringOrder.Substring(_start, _end - _start));
                // Once every player slot is filled, a further entry stops the parse instead of
                // overflowing the array.
                if (newOrderIndex < a_TeamModel.m_PlayerModelList.Count)
                {
                    newOrder[newOrderIndex] = toSet;
                }
                else
                {
                    end = true;
                }

                if (success)
                {
                    newOrderIndex++;
                    // A ';' in the final character position means the text is exhausted. In
                    // "2;0;1;" that is the ';' at index 5 (length 6).
                    if (_end < a_StringOrder.Length - 1)
                    {
                        _start = _end + 1;
                    }
                    else
                    {
                        end = true;
                    }
                }
            }
            catch
            {
                success = false;
            }
        }

        if (success)
        {
            a_TeamModel.m_TeamSort = newOrder;
            a_TeamModel.m_TeamSortString = GetStringOrder(a_TeamModel);
        }
        else
        {
            ResetOrder(a_TeamModel);
        }

        return success;
    }
    
    /// <summary>
    /// Stores the caller's array itself, so later changes to that array change the team's order
    /// too.
    /// </summary>
    public static void SetOrder(TeamModel a_TeamModel, int[] a_Order)
    {
        a_TeamModel.m_TeamSort = a_Order;
        a_TeamModel.m_TeamSortString = GetStringOrder(a_TeamModel);
    }

    /// <summary>
    /// Appends the new indices at the end, which assumes the new players were appended to the
    /// player list. For example, [1,0] with two added players becomes [1,0,2,3].
    /// </summary>
    public static void AddPlayerToOrder(TeamModel a_TeamModel, int a_PlayerAmmount)
    {
        int[] curentOrder = a_TeamModel.m_TeamSort;
        int[] newOrder = new int[curentOrder.Length + a_PlayerAmmount];
        curentOrder.CopyTo(newOrder, 0);
        for (int i = curentOrder.Length; i < curentOrder.Length + a_PlayerAmmount; i++)
        {
            newOrder[i] = i;
        }

        SetOrder(a_TeamModel, newOrder);
    }

    /// <summary>
    /// a_TeamModelPosition is a slot in the order, not a player index. The index held in that slot
    /// is dropped, and every larger index shifts down by one to match the shortened player list.
    /// For example, removing slot 0 from [2,0,3,1] drops 2, turns 3 into 2 and gives [0,2,1].
    /// </summary>
    public static void RemovePlayerFromOrderList(TeamModel a_TeamModel, int a_TeamModelPosition)
    {
        int correspondingOrderPosition = a_TeamModel.m_TeamSort[a_TeamModelPosition];
        int[] order = a_TeamModel.m_TeamSort;
        int[] popedOrder = new int[order.Length - 1];
        for (int i = 0; i < order.Length; i++)
        {
            if (order[i] > correspondingOrderPosition)
            {
                // This decrements entries of the team's current array in place before the new
                // array replaces it.
                order[i]--;
            }
            if (i < a_TeamModelPosition)
            {
                popedOrder[i] = order[i];
            }
            else if(i > a_TeamModelPosition)
            {
                popedOrder[i - 1] = order[i];
            }
        }

        SetOrder(a_TeamModel, popedOrder);
    }

    /// <summary>
    /// Each entry is followed by ';', including the last one, so [2,0,1] becomes "2;0;1;" and an
    /// empty order becomes "".
    /// </summary>
    public static string GetStringOrder(TeamModel a_TeamModel)
    {
        int[] a_Order = a_TeamModel.m_TeamSort;
        string teamOrderStr = "";
        
        for (int i = 0; i < a_Order.Length; i++)
        {
            teamOrderStr += a_Order[i] + ";";
        }

        return teamOrderStr;
    }
    
    /// <summary>
    /// Orders a copy of the list by position and number, then groups starters, substitutes and NONE
    /// players in that order. Each group keeps its sorted order. A player whose lineup is none of
    /// those three values is left out of the result.
    /// </summary>
    public static int[] GenerateOrderByPositionAndLineupAndNumber(List<PlayerModel> a_cPlayerList)
    {
        List<PlayerModel> list = new List<PlayerModel>(a_cPlayerList);
        
        List<PlayerModel> _listLineup = new List<PlayerModel>();
        List<PlayerModel> sortedPlayerModelList = new List<PlayerModel>();

        // Maps each player back to its original index; Add throws if the same player appears
        // twice.
        Hashtable indexOfPlayer = new Hashtable();
        for (int j = 0; j < list.Count; j++)
        {
            PlayerModel key = list[j];
            indexOfPlayer.Add(key, j);
        }
        
        list.Sort((p1, p2) =>
        {

            int num1 = -1;
            int num2 = -1;

            // A number that does not parse counts as -1, so it sorts ahead of any numbered player
            // with the same position.
            if (!Int32.TryParse(p1.m_Number, out num1))
            {
                num1 = -1;
            }

            if (!Int32.TryParse(p2.m_Number, out num2))
            {
                num2 = -1;
            }

            if (p1 == p2)
                return 0;
            else if (p1.m_Position == -1)
            {
                if (p2.m_Position == -1)
                    return num1 > num2 ? 1 : -1;
                else
                    return 1;
            }
            else if (p2.m_Position == -1)
                return -1;
            else if (p1.m_Position * 100 + num1 > p2.m_Position * 100 + num2)
                return 1;
            else
                return -1;
        });

        _listLineup.Clear();
        
        for (int _j = 0; _j < list.Count; _j++)
        {
            if (list[_j].m_Lineup == PlayerModel.LineupEnum.STARTER)
                sortedPlayerModelList.Add(list[_j]);
        }

        for (int _j = 0; _j < list.Count; _j++)
        {
            if (list[_j].m_Lineup == PlayerModel.LineupEnum.SUBS)
                sortedPlayerModelList.Add(list[_j]);
        }

        for (int _j = 0; _j < list.Count; _j++)
        {
            if (list[_j].m_Lineup == PlayerModel.LineupEnum.NONE)
                sortedPlayerModelList.Add(list[_j]);
        }


        int[] ints = new int[sortedPlayerModelList.Count];

        for (int k = 0; k < sortedPlayerModelList.Count; k++)
        {
            // Converts the sorted players back to their indices in the caller's list.
            ints[k] = (int)indexOfPlayer[sortedPlayerModelList[k]];

        }

        return ints;
    }

    /// <summary>
    /// Orders players first by lineup value, lowest first, and then by the chosen mode. Returns
    /// their original indices in that order.
    /// </summary>
    public static int[] GenerateOrder(List<PlayerModel> playerList, TeamModel.SORTING sorting)
    {
        List<PlayerModel> sortedPlayerList = new List<PlayerModel>(playerList);
        Dictionary<PlayerModel, int> dictionary = new Dictionary<PlayerModel, int>();
        
        for (int j = 0; j < playerList.Count; j++)
        {
            dictionary.Add(playerList[j], j);
        }
        
        //Order List
        sortedPlayerList.Sort((x, y) =>
        {
            int num1 = -1;
            int num2 = -1;
            if (!Int32.TryParse(x.m_Number, out num1))
                num1 = -1;
            if (!Int32.TryParse(y.m_Number, out num2))
                num2 = -1;

            if (x.Equals((object)y))
                return 0;
            else
            {
                int lineupOrder;
                if (x.m_Lineup == y.m_Lineup)
                {
                    lineupOrder = 0;
                }
                else
                {
                    // Compares the lineup enum's underlying values, so its declared order decides
                    // which group comes first.
                    lineupOrder = x.m_Lineup < y.m_Lineup ? -1 : 1;
                }

                if (lineupOrder != 0)
                    return lineupOrder;
                switch (sorting)
                {
                    case TeamModel.SORTING.name:
                        return x.m_Name.CompareTo(y.m_Name);
                    case TeamModel.SORTING.name_reverse:
                        return y.m_Name.CompareTo(x.m_Name);
                    // Players whose number is missing, unparsable or negative go last. The rest
                    // are ascending by number, and number_reverse below makes them descending.
                    case TeamModel.SORTING.number:
                        if (num1 < 0)
                            return 1;
                        if (num2 < 0)
                            return -1;
                        if (num1 < num2)
                            return -1;
                        return 1;
                    case TeamModel.SORTING.number_reverse:
                        if (num1 < 0)
                            return 1;
                        if (num2 < 0)
                            return -1;
                        if (num1 > num2)
                            return -1;
                        return 1;
                    case TeamModel.SORTING.position_reverse:
                        if (x.m_Position < 0)
                            return 1;
                        if (y.m_Position < 0)
                            return -1;
                        // Ranks come from a per-sport table indexed by the position value, read
                        // from whichever sport BoardManager currently holds. Players with a
                        // negative position sort last.
                        int reverseYRank = SportsPositions.SPORTS_POSITIONS_ORDER[(int) BoardManager.m_CurrentSport][
                            y.m_Position];
                        int reverseXRank = SportsPositions.SPORTS_POSITIONS_ORDER[(int) BoardManager.m_CurrentSport][
                            x.m_Position];
                        // Puts the higher-ranked player first. The default branch below does the
                        // opposite, placing the lower rank first.
                        if (reverseYRank >= reverseXRank)
                            return 1;
                        return -1;
                    default:
                        if (x.m_Position < 0)
                            return 1;
                        if (y.m_Position < 0)
                            return -1;
                        int yRank = SportsPositions.SPORTS_POSITIONS_ORDER[(int) BoardManager.m_CurrentSport][
                            y.m_Position];
                        if (SportsPositions.SPORTS_POSITIONS_ORDER[(int) BoardManager.m_CurrentSport][x.m_Position] >=
                            yRank)
                            return 1;
                        return -1;
                }
            }
        });

        int[] ints = new int[sortedPlayerList.Count];
        
        for (int j = 0; j < sortedPlayerList.Count; j++)
        {
            ints[j] = dictionary[sortedPlayerList[j]];

        }

        return ints;
    }
}
