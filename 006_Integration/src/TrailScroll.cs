/*
 * Keeps the rows of the trail dialog, one TrailScrollItem per trail, created from itemPrefab under
 * the ScrollRect's content. Initialize must run first, since it creates the list and clears the
 * content. BuildScroll fills rows from existing Trails, AddTrail appends an empty row, DeleteTrail
 * removes one and renumbers the rest, and Clear destroys them all. Each row stores its own index,
 * which TrailDialog uses to look it up in trailItems, so every index must equal its list position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrailScroll : MonoBehaviour 
{   
    public TrailScrollItem itemPrefab;

    [HideInInspector]
    public List<TrailScrollItem> trailItems;

    private ScrollRect scroll;
    private RectTransform container;

    public void Initialize()
    {
        trailItems = new List<TrailScrollItem>();
        scroll = GetComponent<ScrollRect>();
        container = scroll.content;
        //  Destroy all spare items in Container
        for (int i = container.childCount - 1; i >= 0; --i)
        {
            Destroy(container.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Inst. and initializes a new TrailScrollItem
    /// based on Trail initialized in TrailDialog,
    /// gets current Trails from Board
    /// </summary>
    /// <param name="trails"></param>
    public void BuildScroll(Trails trails)
    {
        // Stops here so the separator code below never indexes an empty list at Count - 1.
        if (trails.trailList.Count < 1)
            return;

        for (int i = 0; i < trails.trailList.Count; ++i)
        {
            TrailScrollItem newItem = InstantiateTrailItem();
            newItem.SetIndex(i);
            newItem.SetTrail(trails.trailList[i]);
            trailItems.Add(newItem);
        }
        // Rows start with their separator on, and only the last row hides it; with three trails,
        // rows 0 and 1 show a line and row 2 does not.
        if (trailItems.Count > 1)
        {
            trailItems[trailItems.Count - 2].SetSeparator(true);
        }
        trailItems[trailItems.Count - 1].SetSeparator(false);
    }

    /// <summary>
    /// Inst. new Trail Item 
    /// </summary>
    public void AddTrail()
    {
        TrailScrollItem newItem = InstantiateTrailItem();
        // The new row's index is the current count, which is the position it takes once added.
        newItem.SetIndex(trailItems.Count);
        if(trailItems.Count > 0)
        {
            // The old last row gets its separator back because it is no longer last.
            trailItems[trailItems.Count - 1].SetSeparator(true);
        }
        newItem.SetSeparator(false);
        trailItems.Add(newItem);
    }

    public void DeleteTrail(int index)
    {
        // Indices at or past the end are ignored.
        if (index >= trailItems.Count)
            return;

        Destroy(trailItems[index].gameObject);
        trailItems.RemoveAt(index);
        if (trailItems.Count > 0)
        {
            trailItems[trailItems.Count - 1].SetSeparator(false);
        }
        // Renumbers so indices match positions again; deleting index 1 of three rows turns old row
        // 2 into row 1.
        for (int i = 0; i < trailItems.Count; ++i)
        {
            trailItems[i].SetIndex(i);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < trailItems.Count; ++i)
        {
            Destroy(trailItems[i].gameObject);     
        }
        // Emptying the list lets a later BuildScroll number rows from 0.
        trailItems.Clear();
    }

    private TrailScrollItem InstantiateTrailItem()
    {
        TrailScrollItem newItem = Instantiate(itemPrefab);
        newItem.Initialize();
        // Passing false keeps the prefab's local layout values under the container.
        newItem.transform.SetParent(container, false);
        // Gives the row this scroll and its ScrollRect object, so its drag handlers can forward
        // events and its delete button can call back.
        newItem.SetParentScroll(scroll.gameObject, this);

        return newItem;
    }
    /// <summary>
    /// Gets the y position of the scrollItem clicked,
    /// used to position the comboBox pop-up
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public float ItemPosition(int index)
    {
        // World-space y, which OnComboBoxCalled writes straight into the combo box position.
        return trailItems[index].transform.position.y;
    }
}
