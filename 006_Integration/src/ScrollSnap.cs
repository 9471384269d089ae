using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pages a horizontal ScrollRect: one page per child of its content. A drag that ends between pages
/// glides to the nearest one, and pageChangeCallback hears of every new page.
/// </summary>
public class ScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public int startingPage;
    public int currentPage { get; private set; }
    public Action<int> pageChangeCallback;
    public float lerpSpeed = 10f;

    ScrollRect scrollRect;
    int pageCount;
    bool lerping;
    bool dragged;

    public void Initialize()
    {
        scrollRect = GetComponent<ScrollRect>();
        Refresh();
    }

    /// <summary>
    /// Counts the pages again and jumps to startingPage.
    /// </summary>
    public void Refresh()
    {
        RefreshAndLerpTo(startingPage);
        lerping = false;
        scrollRect.horizontalNormalizedPosition = PagePosition(currentPage);
    }

    public void RefreshAndLerpTo(int page)
    {
        pageCount = scrollRect.content.childCount;
        GoToPage(page);
    }

    /// <summary>
    /// True once the pages moved under a drag since the last press (ResetHasDragged).
    /// </summary>
    public bool HasDragged()
    {
        return dragged;
    }

    public void ResetHasDragged()
    {
        dragged = false;
    }

    float PagePosition(int page)
    {
        return pageCount > 1 ? (float)page / (pageCount - 1) : 0f;
    }

    void GoToPage(int page)
    {
        page = Mathf.Clamp(page, 0, Mathf.Max(pageCount - 1, 0));
        lerping = true;
        if (page != currentPage)
        {
            currentPage = page;
            if (pageChangeCallback != null)
                pageChangeCallback(page);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragged = true;
        lerping = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GoToPage(Mathf.RoundToInt(scrollRect.horizontalNormalizedPosition * (pageCount - 1)));
    }

    void Update()
    {
        if (!lerping)
            return;
        float target = PagePosition(currentPage);
        float position = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, target, Time.deltaTime * lerpSpeed);
        lerping = Mathf.Abs(position - target) > 0.001f;
        scrollRect.horizontalNormalizedPosition = lerping ? position : target;
    }
}
