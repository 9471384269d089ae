/*
 * Drop-down for choosing among the repository providers that RepositoryManager reports.
 * SetRepositories rebuilds the list, shows the selected provider's name, and shows the opening
 * button only when there is more than one provider. Picking an item updates the label, hides the
 * list and its click blocker, and raises selectedCallback with the chosen value.
 */
using Integration.API;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RepositoryCombobox : TextComboBox
{
    public Text selectedTex;
    public GameObject profileComboxboxButton;
    public GameObject comboBoxClickBlocker;

    public bool hasMoreThanOneItem = false;

    [Serializable]
    public class GenericEvent : UnityEngine.Events.UnityEvent<object> { }

    [SerializeField]
    public GenericEvent selectedCallback;

    public void SetRepositories(IRepositoryProvider selectedProvider = null)
    {
        var repoCountInProviders = 0;
        ClearComboBox();
        foreach (var provider in RepositoryManager.Instance.GetAllRepositoryProviders())
        {
            AddObjectToComboBox(provider, provider.GetName(), 20);
            // Providers are compared by reference. If selectedProvider is null or not in the list,
            // the label keeps its previous text.
            if (provider == selectedProvider)
                selectedTex.text = selectedProvider.GetName();
            repoCountInProviders++;
        }

        SetCallback(new TextComboBoxCallback(ComboBoxClickCallback));
        hasMoreThanOneItem = repoCountInProviders > 1;
        profileComboxboxButton.gameObject.SetActive(repoCountInProviders > 1);
    }

    public void ComboBoxClickCallback(object value, string itemText)
    {
        if (value is IRepositoryProvider)
            selectedTex.text = ((IRepositoryProvider)value).GetName();
        CloseCombobox();
        selectedCallback.Invoke(value);
    }

    public void ShowCombobox()
    {
        // The blocker appears with the list and is hidden again with it in CloseCombobox.
        comboBoxClickBlocker.SetActive(true);
        gameObject.SetActive(true);
    }

    public void CloseCombobox()
    {
        gameObject.SetActive(false);
        comboBoxClickBlocker.SetActive(false);
    }
}
