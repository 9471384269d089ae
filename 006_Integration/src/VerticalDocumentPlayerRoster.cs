/*
 * Builds one team's export roster in three stacked sections: starters, substitutes and others.
 * Each section is a pre-built pool of label children that are switched on and filled in order.
 * MakeRoster sorts players into priority buckets, caps the total at maxPlayerCount, and fills
 * labels through SetPlayers. After a frame it stacks the sections under their measured heights.
 * isAdjusting stays true from the start of MakeRoster until the layout is done, and the document
 * exporter polls it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VerticalDocumentPlayerRoster : MonoBehaviour
{
	public int maxPlayerCount = 21;
	private RectTransform starters;
	private RectTransform subs;
	private RectTransform others;

	private RectTransform starterSeparator;
	private RectTransform subsSeparator;

	private bool isInitialized = false;
	private int[] initialTeamOrder;

	public bool hasBadges = false;

	public bool isAdjusting;

	public void Initialize()
    {
		if(isInitialized)
        {
			return;
        }
		isInitialized = true;

		GameObject starterObj = transform.Find("Starters").gameObject;
		starters = starterObj.GetComponent<RectTransform>();

		GameObject subsObj = transform.Find("Subs").gameObject;
		subs = subsObj.GetComponent<RectTransform>();

		GameObject othersObj = transform.Find("Others").gameObject;
		others = othersObj.GetComponent<RectTransform>();

		GameObject firstSeparatorObj = transform.Find("Starter Separator").gameObject;
		starterSeparator = firstSeparatorObj.GetComponent<RectTransform>();

		GameObject secondSeparatorObj = transform.Find("Subs Separator").gameObject;
		subsSeparator = secondSeparatorObj.GetComponent<RectTransform>();

		// Hides any labels left active in the prefab as soon as the references are cached.
		Clear();
	}

	public void Clear()
    {
		DeactivateObjects(starters);
		DeactivateObjects(subs);
		DeactivateObjects(others);
	}

	private void DeactivateObjects(RectTransform container)
    {
        // Only the children are hidden. The container objects themselves stay active.
        for (int i = 0; i < container.childCount; i++)
        {
			container.GetChild(i).gameObject.SetActive(false);
		}
    }

	public IEnumerator MakeRoster(TeamModel teamModel)
    {
		Initialize();
		Clear();

		isAdjusting = true;

		starters.gameObject.SetActive(true);
		subs.gameObject.SetActive(true);
		others.gameObject.SetActive(true);

		starterSeparator.gameObject.SetActive(true);
		subsSeparator.gameObject.SetActive(true);

		PlayerModel[] sortedRoster = teamModel.GetSortedPlayerModelList();
		List<int> playerIndexes = new List<int>();
		List<int> subIndexs = new List<int>();
		List<int> subIndexsDidntPlay = new List<int>();
		List<int> subIndexsUnused = new List<int>();
		List<int> spareIndexs = new List<int>();
		List<int> spareIndexsDidntPlay = new List<int>();

		// Starters are taken directly. Subs and unlisted players are split three ways: on the
		// field now; off the field with an in or out badge; or neither. Unlisted players in the
		// third group are dropped entirely, but unused subs are kept for last.
		for(int i = 0; i < sortedRoster.Length; i++)
        {
			PlayerModel playerModel = sortedRoster[i];
			if(playerModel.m_Lineup == PlayerModel.LineupEnum.STARTER)
            {
				playerIndexes.Add(i);
			}
			else
            {
				PlayerView playerView = (PlayerView)GameObjectManager.GetAssociatedObjectView(playerModel);
				if(playerModel.m_Lineup == PlayerModel.LineupEnum.SUBS)
                {
					if(playerView.m_InField)
					{
						subIndexs.Add(i);
					}
					else if(playerView.badges.inField || playerView.badges.outField)
                    {
						subIndexsDidntPlay.Add(i);
                    }
					else
                    {
						subIndexsUnused.Add(i);
					}
				}
				else if(playerModel.m_Lineup == PlayerModel.LineupEnum.NONE)
				{
					if(playerView.m_InField)
					{
						spareIndexs.Add(i);
					}
					else if(playerView.badges.inField || playerView.badges.outField)
					{
						spareIndexsDidntPlay.Add(i);
					}
				}
			}
        }

		bool hasSubs = false;
		bool hasSpares = false;

		// The buckets are appended in a fixed priority: subs on the field, spares on the field,
		// subs with badges, spares with badges, then unused subs. Each loop stops once the list
		// reaches maxPlayerCount, but starters are never capped. Example with a cap of 21: 11
		// starters and 8 on-field subs give 19. Two of 3 on-field spares fit, and every later
		// bucket is skipped.
		for (int i = 0; i < subIndexs.Count; i++)
		{
			if (playerIndexes.Count >= maxPlayerCount)
			{
				break;
			}

			hasSubs = true;
			playerIndexes.Add(subIndexs[i]);
		}

		for (int i = 0; i < spareIndexs.Count; i++)
		{
			if (playerIndexes.Count >= maxPlayerCount)
			{
				break;
			}

			hasSpares = true;
			playerIndexes.Add(spareIndexs[i]);
		}

		for (int i = 0; i < subIndexsDidntPlay.Count; i++)
		{
			if (playerIndexes.Count >= maxPlayerCount)
			{
				break;
			}

			hasSubs = true;
			playerIndexes.Add(subIndexsDidntPlay[i]);
		}

		for (int i = 0; i < spareIndexsDidntPlay.Count; i++)
		{
			if (playerIndexes.Count >= maxPlayerCount)
			{
				break;
			}

			hasSpares = true;
			playerIndexes.Add(spareIndexsDidntPlay[i]);
		}

		for (int i = 0; i < subIndexsUnused.Count; i++)
		{
			if (playerIndexes.Count >= maxPlayerCount)
			{
				break;
			}

			hasSubs = true;
			playerIndexes.Add(subIndexsUnused[i]);
		}

		SetPlayers(sortedRoster, playerIndexes);

		// A section and its separator are shown only if at least one player was placed in it.
		subs.gameObject.SetActive(hasSubs);
		starterSeparator.gameObject.SetActive(hasSubs);
		others.gameObject.SetActive(hasSpares);
		subsSeparator.gameObject.SetActive(hasSpares);

		// Lets a frame pass so the section rects reflect the newly activated labels before their
		// heights are read.
		yield return new WaitForEndOfFrame();

		float currentHeight = starters.rect.height;
		// Sections stack downward. Example: starters 300 high and subs 120 high put subs at -300
		// and others at -420; with no subs, others sit at -300.
		starterSeparator.anchoredPosition = new Vector2(starterSeparator.anchoredPosition.x, -currentHeight);
		subs.anchoredPosition = new Vector2(subs.anchoredPosition.x, -currentHeight);
		currentHeight += hasSubs ? subs.rect.height : 0;
		subsSeparator.anchoredPosition = new Vector2(subsSeparator.anchoredPosition.x, -currentHeight);
		others.anchoredPosition = new Vector2(others.anchoredPosition.x, -currentHeight);

		// Keeps isAdjusting true for one more frame after repositioning.
		yield return new WaitForEndOfFrame();

		isAdjusting = false;
	}

	private void SetPlayers(PlayerModel[] players, List<int> playerIndexes)
    {
        for (int i = 0; i < playerIndexes.Count; i++)
        {
			PlayerModel playerModel = players[playerIndexes[i]];
			PlayerView playerView = (PlayerView)GameObjectManager.GetAssociatedObjectView(playerModel);

			RectTransform container = starters;
			if (playerModel.m_Lineup == PlayerModel.LineupEnum.SUBS)
			{
				container = subs;
			}
			else if (playerModel.m_Lineup == PlayerModel.LineupEnum.NONE)
			{
				container = others;
			}

			// The child index is the player's position in the combined list, not within its
			// section. Each section therefore needs at least as many children as the highest
			// position that lands in it.
			Text numberLabel = container.GetChild(i).GetComponent<Text>();
			Text playerLabel = numberLabel.transform.GetChild(0).GetComponent<Text>();

			// An empty number shows two spaces. Names longer than 12 characters are replaced by
			// GetShortName.
			numberLabel.text = !string.IsNullOrEmpty(playerModel.m_Number) ? playerModel.m_Number.ToString() : "  ";
			playerLabel.text = " - " + ((playerModel.m_Name.Length > 12) ? playerModel.GetShortName() : playerModel.m_Name);

			numberLabel.gameObject.SetActive(true);

			if(hasBadges)
			{
				numberLabel.gameObject.GetComponentInChildren<ExportPlayerBadges>(true).SetBadges(playerView);
			}
		}
	}
}
