/*
 * Keeps the godfinger rows shown in a ScrollRect, creating, numbering and destroying row objects
 * under the scroll content. The order of godfingerItems is the order ApplyGodfingers reads. Each
 * row's index is kept equal to its list position so dialog callbacks can find it, and the last row
 * never shows a separator. Initialize must run first, since it creates the list and finds the
 * content container.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class GodfingerScroll : MonoBehaviour
{
    public GodfingerScrollItem itemPrefab;

    [HideInInspector]
    public List<GodfingerScrollItem> godfingerItems;

    private ScrollRect scroll;
    private RectTransform container; //conteúdo para o scroll

    /// <summary>
    /// Any children already under the content are destroyed, so only rows made here remain.
    /// </summary>
    public void Initialize()
    {
        godfingerItems = new List<GodfingerScrollItem>();

        scroll = GetComponent<ScrollRect>();
        container = scroll.content;

        //Destroi objetos antigos que estavam no scroll
        for (int i = container.childCount - 1; i >= 0; i--)
        {
            Destroy(container.GetChild(i).gameObject);
        }
    }
    
    /// <summary>
    /// An empty set returns before the separator step, which would otherwise index past the end.
    /// Otherwise rows are indexed from 0, the second-to-last gets a separator and the last loses
    /// it.
    /// </summary>
    public void BuildScroll(Godfingers godfingers)
    {
        if (godfingers.godfingerList.Count < 1)
        {
            return; //empty scroll
        }

        GodfingerScrollItem itemScript;
        for (int i = 0; i < godfingers.godfingerList.Count; i++)
        {
            itemScript = InstantiateGodfingerItem();
            itemScript.SetIndex(i);
            itemScript.SetGodfinger(godfingers.godfingerList[i]);

            godfingerItems.Add(itemScript);
        }

        if (godfingerItems.Count > 1)
        {
            godfingerItems[godfingerItems.Count - 2].SetSeparator(true);
        }
        godfingerItems[godfingerItems.Count - 1].SetSeparator(false);
    }

    /// <summary>
    /// The new row goes last with index equal to the old count; the previous last row gains a
    /// separator.
    /// </summary>
    public void AddGodfinger()
    {
        GodfingerScrollItem itemScript = InstantiateGodfingerItem();
        itemScript.SetIndex(godfingerItems.Count);

        if (godfingerItems.Count > 0)
        {
            godfingerItems[godfingerItems.Count - 1].SetSeparator(true);
        }
        itemScript.SetSeparator(false);

        godfingerItems.Add(itemScript);
    }

    /// <summary>
    /// Indexes at or past the count are ignored. After removal the new last row loses its separator
    /// and all rows are renumbered: deleting row 1 of 0,1,2 leaves 0,1.
    /// </summary>
    public void DeleteGodfinger(int index)
    {
        if (index >= godfingerItems.Count)
        {
            return;
        }

        Destroy(godfingerItems[index].gameObject);
        godfingerItems.RemoveAt(index);

        if (godfingerItems.Count > 0)
        {
            godfingerItems[godfingerItems.Count - 1].SetSeparator(false);
        }

        //re-daisy chain
        for (int i = 0; i < godfingerItems.Count; i++)
        {
            godfingerItems[i].SetIndex(i);
        }
    }

    public void Clear()
    {
        for (int i = 0; i < godfingerItems.Count; i++)
        {
            Destroy(godfingerItems[i].gameObject);
        }

        godfingerItems.Clear();
    }

    private GodfingerScrollItem InstantiateGodfingerItem()
    {
        GodfingerScrollItem itemScript = Instantiate(itemPrefab);
        itemScript.Initialize();
        // false places the row by its local layout under the content rather than keeping its world
        // position.
        itemScript.transform.SetParent(container, false);
        itemScript.SetParentScroll(scroll.gameObject, this);

        return itemScript;
    }

    /// <summary>
    /// World Y, which OnComboBoxCalled copies to line the picker up with the row.
    /// </summary>
    public float ItemPosition(int index)
    {
        return godfingerItems[index].transform.position.y;
    }
}
