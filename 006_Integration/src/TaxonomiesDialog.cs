/*
 * Lets the user pick taxonomies from a tree shown as three scroll columns: roots, their children,
 * and deeper items. Tapping an item highlights it and fills the next column with its children.
 * Toggling an item's checkbox adds it to or removes it from the active selection, kept as parallel
 * lists of taxonomies and ids. StartDialog seeds that selection, resolves a provider and loads the
 * roots from built-in defaults or the taxonomy manager. OK hands the selection to a callback or
 * the notes dialog, and OK or Cancel then closes the dialog and wipes items and selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Integration.API;
using UnityEngine;
using UnityEngine.UI;

public class TaxonomiesDialog : DefaultDialogController
{
    public delegate void TaxonomiesCancelCallback();
    public delegate void TaxonomiesSetCallback(List<Taxonomy> result);

    /// <summary>
    /// Columns with more items than this get scrolling and a scrollbar; at this count or fewer,
    /// scrolling is turned off.
    /// </summary>
    static float MAX_ITEMS_NO_SCROLL = 6;

    public TaxonomiesScrollItem taxonomiesScrollItemPrefab;

    public ScrollRect rootScroll;
    public ScrollRect childScroll;
    public ScrollRect leafScroll;

    /// <summary>
    /// Highlighted item in each column, tracked so the previous highlight in that column can be
    /// cleared on the next tap.
    /// </summary>
    TaxonomiesScrollItem rootSelectedItem;
    TaxonomiesScrollItem childSelectedItem;
    TaxonomiesScrollItem leafSelectedItem;

    /// <summary>
    /// Pooled item views per column, reused across rebuilds; entries beyond the current item count
    /// are kept but hidden.
    /// </summary>
    List<TaxonomiesScrollItem> rootList = new List<TaxonomiesScrollItem>();
    List<TaxonomiesScrollItem> childList = new List<TaxonomiesScrollItem>();
    List<TaxonomiesScrollItem> leafList = new List<TaxonomiesScrollItem>();

    /// <summary>
    /// Active selection in insertion order; the id list mirrors it and is what BuildScroll checks
    /// to set each item's toggle.
    /// </summary>
    List<Taxonomy> activeTaxList = new List<Taxonomy>();
    List<int> activeTaxListInt = new List<int>();

    public TaxonomiesSetCallback callbackOk;
    public TaxonomiesCancelCallback callbackCancel;

    /// <summary>
    /// The provider used for loading and refreshing; lastProvider survives closing, so a later
    /// StartDialog without a provider reuses it.
    /// </summary>
    IRepositoryProvider currentProvider;
    IRepositoryProvider lastProvider;

    public Image refreshButton;
    public Image deleteButton;

    public void Initialize()
    {
        ClearScrolls(true);
    }

    // activeTaxonomies - ordered list of taxonomies that are already active
    // a_CallbackOk - receives the selected taxonomies; when it is null, they are passed to the notes dialog's taxonomies list.
    public void StartDialog(Taxonomy[] activeTaxonomies, TaxonomiesSetCallback a_CallbackOk = null, TaxonomiesCancelCallback a_CancelCallback = null, IRepositoryProvider provider = null, bool showDelete = false)
    {
        callbackOk = a_CallbackOk;
        callbackCancel = a_CancelCallback;

        // Entries are appended to the current selection, which CloseDialog and Initialize empty.
        if (activeTaxonomies != null)
        {
            for (int i = 0; i < activeTaxonomies.Length; i++)
            {
                activeTaxList.Add(activeTaxonomies[i]);
                activeTaxListInt.Add(activeTaxonomies[i].id);
            }
        }

        // Provider fallback order: the argument, then the provider from the previous opening, then
        // the globally selected settings provider.
        if (provider == null)
        {
            if (lastProvider == null)
            {
                provider = TPediaSettings.currentSelected;
            }
            else
            {
                provider = lastProvider;
            }
        }

        lastProvider = provider;
        currentProvider = provider;

        // The refresh button takes one of two fixed horizontal positions depending on whether the
        // delete button is shown.
        deleteButton.gameObject.SetActive(showDelete);
        if (showDelete)
        {
            refreshButton.rectTransform.SetAnchoredPositionX(-786.6f);
        }
        else
        {
            refreshButton.rectTransform.SetAnchoredPositionX(-844.5f);
        }
        BuildScrollForCurrentProfile();
    }

    /// <summary>
    /// Closes through the dialog controller, then destroys all items and forgets the selection so
    /// the next opening starts fresh.
    /// </summary>
    private void CloseDialog()
    {
        DialogController.Instance.CloseTaxonomiesDialog();
        ClearScrolls(true);
    }

    /// <summary>
    /// Empties the selection, discards the item views and reloads the roots from the current
    /// provider.
    /// </summary>
    public void OnDeletePressed()
    {
        activeTaxList.Clear();
        activeTaxListInt.Clear();
        ClearScrolls(false);
        BuildScrollForCurrentProfile();
    }

    /// <summary>
    /// Without a callback the selection goes to the notes dialog's taxonomy list; either way the
    /// dialog then closes.
    /// </summary>
    public override void OkButtonClicked()
    {
        if (callbackOk == null)
        {
            DialogController.Instance.notesDialog.BuildTaxonomiesList(activeTaxList);
        }
        else
        {
            callbackOk(activeTaxList);
        }
        CloseDialog();
    }

    public override void CancelButtonClicked()
    {
        if (callbackCancel != null)
        {
            callbackCancel();
        }
        CloseDialog();
    }

    /// <summary>
    /// Only roots that have a children list reach the first column.
    /// </summary>
    private void BuildScrollForCurrentProfile()
    {
        // For the default profile in basketball the built-in taxonomies are used directly and no
        // refresh is offered.
        if (currentProvider.isDefaultProfile() && BoardManager.m_CurrentSport == BoardManager.Sport.Basketball)
        {
            refreshButton.gameObject.SetActive(false);
            BuildScroll(BoardManager.m_TaxonomyManager.defaultTaxonomies.m_RootElements.Where(t => t.children != null).ToList(), 0);
            return;
        }
        // The refresh button stays hidden while the fetch is pending and reappears when its
        // callback runs, success or not; on failure the columns stay as they were.
        refreshButton.gameObject.SetActive(false);
        // Since we are currently assuming that no default taxonomies are custom provider, we just download
        BoardManager.m_TaxonomyManager.GetTaxonomiesForProfile(currentProvider, (success, taxonomies) =>
        {
            refreshButton.gameObject.SetActive(true);
            if (success)
            {
                BuildScroll(taxonomies.m_RootElements.Where(t => t.children != null).ToList(), 0);
            }
        }, true, false);
    }

    /// <summary>
    /// Re-downloads on a coroutine hosted by Main; a self profile is downloaded as a TPediaProfile,
    /// any other provider as a RepositoryInstance. On success item views are discarded but the
    /// selection kept, and the roots are rebuilt.
    /// </summary>
    public void Refresh()
    {
        if (currentProvider.GetProviderType() == TPediaProfileTypes.Self)
        {
            Main.Instance.StartCoroutine(BoardManager.m_TaxonomyManager.DownloadTaxonomiesForProfile((TPediaSettings.TPediaProfile)currentProvider, 
                (success, taxonomies) =>
                {
                    if (success)
                    {
                        ClearScrolls(false);
                        BuildScroll(taxonomies.m_RootElements.Where(t => t.children != null).ToList(), 0);
                    }
                }, false));
            return;
        }
        Main.Instance.StartCoroutine(BoardManager.m_TaxonomyManager.DownloadTaxonomiesFromRepository((RepositoryInstance)currentProvider,
            (success, taxonomies) =>
            {
                if (success)
                {
                    ClearScrolls(false);
                    BuildScroll(taxonomies.m_RootElements.Where(t => t.children != null).ToList(), 0);
                }
            }, false));
    }

    /// <summary>
    /// Fills the column for a depth from its item pool: 0 is the root column, 1 the child column,
    /// any other depth the leaf column. A null list counts as empty and hides all of that column's
    /// items.
    /// </summary>
    private void BuildScroll(List<Taxonomy> taxonomies, int depth)
    {
        ScrollRect scroll;
        List<TaxonomiesScrollItem> currentList;
        if (depth == 0)
        {
            scroll = rootScroll;
            currentList = rootList;
        }
        else if (depth == 1)
        {
            scroll = childScroll;
            currentList = childList;
        }
        else
        {
            scroll = leafScroll;
            currentList = leafList;
        }

        int taxCount = taxonomies == null ? 0 : taxonomies.Count;
        // Grows the pool under the column's content; e.g. 3 pooled items and 5 taxonomies
        // instantiate items 3 and 4.
        if (currentList.Count < taxCount)
        {
            for (int i = currentList.Count; i < taxCount; i++)
            {
                TaxonomiesScrollItem item = Instantiate(taxonomiesScrollItemPrefab);
                item.transform.SetParent(scroll.content.transform, false);
                item.parentScrollRect = scroll.gameObject;
                item.transform.localScale = new Vector3(1, 1, 1);
                item.GetComponent<RectTransform>().SetSizeDeltaX(270.0f);
                currentList.Add(item);
            }
        }
        else if (currentList.Count > taxCount)
        {
            for (int i = taxCount; i < currentList.Count; i++)
            {
                currentList[i].Clear();
                currentList[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < taxCount; i++)
        {
            currentList[i].SetTaxonomy(taxonomies[i]);
            // Toggles are matched by id, so a selected taxonomy shows checked even when this
            // column holds a different object with the same id.
            currentList[i].SetToggle(activeTaxListInt.Contains(taxonomies[i].id));
            currentList[i].SetSelected(false);
            currentList[i].gameObject.SetActive(true);
        }
        scroll.verticalNormalizedPosition = 1.0f;

        // E.g. 7 items exceed 6, so the column scrolls; 6 items do not.
        if (taxCount > MAX_ITEMS_NO_SCROLL)
        {
            scroll.enabled = true;
            scroll.verticalScrollbar.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(WaitToDisableScroll(scroll));
        }
    }

    /// <summary>
    /// Waits until the end of the frame, so the ScrollRect stays enabled for the rest of this frame
    /// after the top reset, then disables it and hides its scrollbar.
    /// </summary>
    private IEnumerator WaitToDisableScroll(ScrollRect scroll)
    {
        yield return new WaitForEndOfFrame();
        scroll.enabled = false;
        scroll.verticalScrollbar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every child of all three columns' content, last child first, and empties the pools
    /// so the next BuildScroll instantiates fresh items; the selection is cleared only when asked.
    /// </summary>
    private void ClearScrolls(bool clearActiveReferences = true)
    {
        for (int i = rootScroll.content.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(rootScroll.content.transform.GetChild(i).gameObject);
        }
        for (int i = childScroll.content.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(childScroll.content.transform.GetChild(i).gameObject);
        }
        for (int i = leafScroll.content.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(leafScroll.content.transform.GetChild(i).gameObject);
        }

        rootList.Clear();
        childList.Clear();
        leafList.Clear();

        if (clearActiveReferences)
        {
            activeTaxList.Clear();
            activeTaxListInt.Clear();
        }
    }

    /// <summary>
    /// Highlights the tapped item instead of its column's previous highlight and shows its children
    /// in the next column. Tapping a root also empties the leaf column, whose items came from the
    /// previous child; e.g. tapping a depth-1 item fills the leaf column, and tapping another root
    /// then clears it.
    /// </summary>
    public void ItemClicked(TaxonomiesScrollItem clickedTaxonomy)
    {
        int depth = clickedTaxonomy.taxonomy.depth;
        switch (depth)
        {
            case 0:
                if (rootSelectedItem != null)
                {
                    rootSelectedItem.SetSelected(false);
                }
                rootSelectedItem = clickedTaxonomy;
                break;
            case 1:
                if (childSelectedItem != null)
                {
                    childSelectedItem.SetSelected(false);
                }
                childSelectedItem = clickedTaxonomy;
                break;
            case 2:
                if (leafSelectedItem != null)
                {
                    leafSelectedItem.SetSelected(false);
                }
                leafSelectedItem = clickedTaxonomy;
                break;

        }
        clickedTaxonomy.SetSelected(true);

        // For depth 2 the children still go to the leaf column, replacing its contents.
        BuildScroll(clickedTaxonomy.taxonomy.children, depth + 1);
        if (depth == 0)
        {
            BuildScroll(null, 2);
        }
    }

    /// <summary>
    /// The Contains check stops duplicate adds and ignores removing an unselected taxonomy;
    /// membership is by Taxonomy object, while BuildScroll's toggle state is by id.
    /// </summary>
    public void TaxonomyToggled(Taxonomy taxonomy, bool active)
    {
        if (active)
        {
            if (!activeTaxList.Contains(taxonomy))
            {
                activeTaxList.Add(taxonomy);
                activeTaxListInt.Add(taxonomy.id);
            }
        }
        else
        {
            if (activeTaxList.Contains(taxonomy))
            {
                activeTaxList.Remove(taxonomy);
                activeTaxListInt.Remove(taxonomy.id);
            }
        }
    }
}
