/*
 * Shows one row in a taxonomy column: a taxonomy's tag, an arrow when it has children, and a
 * checkbox on every row except roots. Checkbox changes and taps are reported to the taxonomies
 * dialog through the dialog controller. A release after dragging ends the scroll's drag instead of
 * counting as a tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// Script that represents a taxonomy and controls the UI for it
public class TaxonomiesScrollItem : VerticalScrollItem
{
    [Header("Taxonomy Scroll")]
    public Taxonomy taxonomy;

    public Toggle toggle;
    public Text taxonomyName;
    public Image background;
    public RectTransform arrow;

    public void SetTaxonomy(Taxonomy tax)
    {
        taxonomy = tax;
        taxonomyName.text = tax.tag;
        arrow.gameObject.SetActive(tax.children != null);
        // Roots have no checkbox, so from this row they can only be tapped to open their children.
        toggle.gameObject.SetActive(tax.depth != 0);
    }

    /// <summary>
    /// Used when the item is pooled but hidden, so it no longer refers to a taxonomy.
    /// </summary>
    public void Clear()
    {
        taxonomy = null;
    }

    public void SetToggle(bool active)
    {
        toggle.isOn = active;
    }

    public void OnToggleChanged()
    {
        DialogController.Instance.taxonomiesDialog.TaxonomyToggled(taxonomy, toggle.isOn);
    }

    /// <summary>
    /// The highlight is the background made fully opaque or fully transparent.
    /// </summary>
    public void SetSelected(bool selectItem)
    {
        background.SetAlpha(selectItem ? 1 : 0);
    }

    void ItemClicked()
    {
        DialogController.Instance.taxonomiesDialog.ItemClicked(this);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if (canDrag)
        {

            canDrag = false;
            ExecuteEvents.Execute<IEndDragHandler>(parentScrollRect, eventData, ExecuteEvents.endDragHandler);
        }
        else
        {
            ItemClicked();
        }
    }
}
