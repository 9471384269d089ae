/*
 * Scales the outline width of the attached Outliner to the screen height, fetching the component
 * on first use and doing nothing if none is found.
 */
using EPOOutline;
using UnityEngine;

[RequireComponent(typeof(Outliner))]
public class Camera2DOutlineManager : MonoBehaviour
{
    public Outliner outliner;
    [Range(0.5f, 2f)]
    public float outlineSize = 1f;

    public void ActivateOutliner()
    {
        if (outliner == null)
        {
            outliner = gameObject.GetComponent<Outliner>();
        }

        if (outliner == null)
        {
            return;
        }

        SetupOutliner();
    }

    void SetupOutliner()
    {
        // A 1440-pixel-high screen at size 1 gives 1.33; the clamp keeps the result between 0.5
        // and 2.
        float scale = 1 / 1080f * Screen.height * outlineSize;
        scale = Mathf.Clamp(scale, 0.5f, 2f);
        outliner.DilateShift = scale;
    }
}
