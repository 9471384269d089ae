using UnityEngine;

/// <summary>
/// Lets the input fields on a ScrollSnap's pages tell a tap from a page swipe.
/// </summary>
public class ScrollSnapInputFieldController : MonoBehaviour
{
    ScrollSnap scrollSnap;

    void Awake()
    {
        scrollSnap = GetComponentInParent<ScrollSnap>();
    }

    public bool HasDragged()
    {
        return scrollSnap != null && scrollSnap.HasDragged();
    }

    public void ResetHasDragged()
    {
        if (scrollSnap != null)
            scrollSnap.ResetHasDragged();
    }
}
