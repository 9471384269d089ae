/*
 * Fills a dropdown with one button per category and shows each category's first-language title. A
 * clicked button sends its category to the projects dialog as the active filter. Initialize clears
 * earlier buttons, applies the general category as the starting filter, then builds the list.
 * Clear, the item builders and AddItem share itemsGO, and its count sets the grid height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CategoriesDropdown : VelroTraProjectsDropdown {
    /// <summary>
    /// Buttons created by GenerateSingleItem, kept so Clear can destroy them and AddItem can size
    /// the grid from their count.
    /// </summary>
    public List<GameObject> itemsGO = new List<GameObject>();

    public override void Initialize() {
        // Clearing first means a repeated call replaces the buttons instead of appending a second
        // set.
        this.Clear();
        var currentCategory = projectsDialog.GetGeneralCategory();
        projectsDialog.CategoryFilterUpdated(currentCategory);
        if (currentCategory != null) {
            label.text = currentCategory.languages[0].title;
        }

        GenerateItems(projectsDialog.velroTraProjects.categories);
    }

    public void CategoryButtonClicked(Category category) {
        projectsDialog.CategoryFilterUpdated(category);
        // A null category stands for the general one, so the label falls back to the general
        // category's first-language title.
        label.text = category != null ? category.languages[0].title : projectsDialog.GetGeneralCategory().languages[0].title;
        CloseDropdown();
    }

    public void Clear() {
        for (int i = 0; i < itemsGO.Count; i++) {
            Object.Destroy(itemsGO[i]);
        }
        itemsGO.Clear();
    }

    private void GenerateItems(List<Category> items) {
        for (int i = 0; i < items.Count; i++) {
            this.GenerateSingleItem(items[i]);
        }
        var d = gridLayoutGroup.GetComponent<RectTransform>().sizeDelta;
        // Height is count × (cell height + vertical spacing); for example, 4 items with a 30 cell
        // and 5 spacing give 140.
        d.y = items.Count * (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y);
        gridLayoutGroup.GetComponent<RectTransform>().sizeDelta = d;
    }

    private void GenerateSingleItem(Category item) {
        var newButton = Instantiate(itemPrefab);
        var newText = newButton.GetComponentInChildren<Text>();
        var btn = newButton.GetComponent<Button>();

        newButton.transform.SetParent(gridLayoutGroup.transform, false);
        // Null items are labelled with the general category's title, matching the label logic in
        // CategoryButtonClicked.
        newText.text = item != null ? item.languages[0].title : projectsDialog.GetGeneralCategory().languages[0].title;
        itemsGO.Add(newButton);
        btn.onClick.AddListener(() => CategoryButtonClicked(item));
    }

    public void AddItem(Category item) {
        this.GenerateSingleItem(item);
        var d = gridLayoutGroup.GetComponent<RectTransform>().sizeDelta;
        // The height comes from itemsGO.Count, so it covers buttons from earlier GenerateItems
        // calls as well as the new one.
        d.y = itemsGO.Count * (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y);
        gridLayoutGroup.GetComponent<RectTransform>().sizeDelta = d;
    }
}
