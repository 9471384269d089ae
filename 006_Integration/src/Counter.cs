/*
 * Shows a count as "x" plus the number, with add and remove buttons that step it by one and pass
 * each click-driven change to counterCallback. Initialize must run before SetCounter or any click,
 * since it looks up the buttons and text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Counter : MonoBehaviour
{
    public delegate void CounterChanged(int count);

    public CounterChanged counterCallback;

    private DualButton addButton;
    private DualButton removeButton;
    private Text counterText;

    private int currentCount;

    /// <summary>
    /// The add button sits on this GameObject, while the remove button and text are children named
    /// "Remove Button" and "Counter Text".
    /// </summary>
    public void Initialize()
    {
        addButton = GetComponent<DualButton>();
        removeButton = transform.Find("Remove Button").GetComponent<DualButton>();
        addButton.OnClick.AddListener(OnAddButtonClicked);
        removeButton.OnClick.AddListener(OnRemoveButtonClicked);
        counterText = transform.Find("Counter Text").GetComponent<Text>();
    }

    /// <summary>
    /// This method never fires counterCallback, so only clicks notify listeners. For example, from
    /// 1 a remove click shows "x0" and disables the remove button.
    /// </summary>
    public void SetCounter(int count)
    {
        currentCount = count;
        counterText.text = "x" + currentCount.ToString();
        if (currentCount == 0)
        {
            removeButton.DisableButton();
        }
        else
        {
            removeButton.EnableButton();
        }
    }

    public void OnAddButtonClicked()
    {
        if(!addButton.isInteractable) {
            return;
        }
        SetCounter(currentCount + 1);
        if (counterCallback != null)
        {
            counterCallback(currentCount);
        }
    }
    public void OnRemoveButtonClicked()
    {
        if (!removeButton.isInteractable)
        {
            return;
        }
        SetCounter(currentCount - 1);
        if (counterCallback != null)
        {
            counterCallback(currentCount);
        }
    }
}
