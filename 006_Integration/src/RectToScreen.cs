using UnityEngine;

/// <summary>
/// Sets the camera on this object to draw into the screen area of containerRectTransform.
/// </summary>
public class RectToScreen : MonoBehaviour
{
    public RectTransform containerRectTransform;

    void LateUpdate()
    {
        Camera targetCamera = GetComponent<Camera>();
        if (containerRectTransform == null || targetCamera == null || UIUtils.uiCamera == null)
            return;

        Vector3[] corners = new Vector3[4];
        containerRectTransform.GetWorldCorners(corners);
        Vector3 min = UIUtils.uiCamera.WorldToScreenPoint(corners[0]);
        Vector3 max = UIUtils.uiCamera.WorldToScreenPoint(corners[2]);
        targetCamera.rect = new Rect(min.x / Screen.width, min.y / Screen.height, (max.x - min.x) / Screen.width, (max.y - min.y) / Screen.height);
    }
}
