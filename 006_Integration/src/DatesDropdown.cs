/*
 * Offers a fixed dropdown of three date ranges (all time, last month and last week) and passes the
 * chosen range to the projects dialog as its date filter. Initialize sets the all-time filter and
 * label, then builds one button per Dates value. Each button routes back through
 * DateButtonClicked, which updates the filter and label and closes the dropdown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DatesDropdown : VelroTraProjectsDropdown {
    public enum Dates {
        ALL_TIME,
        LAST_MONTH,
        LAST_WEEK
    }

    public List<GameObject> itemsGO = new List<GameObject>();

    public override void Initialize() {
        label.text = DravatiaText.ALL_TIME_LABEL;
        projectsDialog.DateFilterUpdated(Dates.ALL_TIME);
        this.GenerateItems();
    }

    public void DateButtonClicked(Dates date) {
        projectsDialog.DateFilterUpdated(date);
        // Any value other than LAST_WEEK or LAST_MONTH falls through to the all-time label.
        label.text = date == Dates.LAST_WEEK ? DravatiaText.LAST_WEEK_LABEL : (date == Dates.LAST_MONTH ? DravatiaText.LAST_MONTH_LABEL : DravatiaText.ALL_TIME_LABEL);
        CloseDropdown();
    }

    public void Clear() {
        for (int i = 0; i < itemsGO.Count; i++) {
            UnityEngine.Object.Destroy(itemsGO[i]);
        }
        itemsGO.Clear();
    }

    private void GenerateItems() {
        Array values = Enum.GetValues(typeof(Dates));
        foreach (Dates item in values) {
            this.GenerateSingleItem(item);
        }
        var d = gridLayoutGroup.GetComponent<RectTransform>().sizeDelta;
        // Height uses the number of enum values, so three values with a 30 cell and 5 spacing give
        // 105.
        d.y = values.Length * (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y);
        gridLayoutGroup.GetComponent<RectTransform>().sizeDelta = d;
    }

    private void GenerateSingleItem(Dates date) {
        GameObject newButton = Instantiate(itemPrefab);
        Text newText = newButton.GetComponentInChildren<Text>();
        Button btn = newButton.GetComponent<Button>();

        newButton.transform.SetParent(gridLayoutGroup.transform, false);
        newText.text = date == Dates.LAST_WEEK ? DravatiaText.LAST_WEEK_LABEL : (date == Dates.LAST_MONTH ? DravatiaText.LAST_MONTH_LABEL : DravatiaText.ALL_TIME_LABEL);
        itemsGO.Add(newButton);
        // The lambda captures this call's own date parameter, so each button reports its own
        // range.
        btn.onClick.AddListener(() => DateButtonClicked(date));
    }
}
