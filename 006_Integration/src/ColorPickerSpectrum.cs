/*
 * Turns pointer presses and drags on a spectrum image into colors for the owning ColorPickerPopUp.
 * Initialize links the popup, StartSpectrum caches the image's screen-space corners, and each
 * pointer event reads the texture pixel under the pointer and passes it to ColorSelected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ColorPickerSpectrum : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    private ColorPickerPopUp colorPickerPopUp;

    private Image spectrumImage;
    private Vector3 halfImage;
    private Vector3 imageBoundsBottomLeft;
    private Vector3 imageBoundsTopRight;
    private Vector3 imageBoundsSize;

    public void Initialize(ColorPickerPopUp popUp)
    {
        this.colorPickerPopUp = popUp;
        spectrumImage = GetComponent<Image>();
    }

    public void StartSpectrum()
    {
        // The corners must be recomputed whenever the popup moves, which is why the popup calls
        // this after positioning.
        halfImage = new Vector3(spectrumImage.rectTransform.rect.width / 2, spectrumImage.rectTransform.rect.height / 2, 0);

        imageBoundsBottomLeft = UIUtils.uiCamera.WorldToScreenPoint(spectrumImage.transform.TransformPoint(transform.localPosition - halfImage));

        imageBoundsTopRight = UIUtils.uiCamera.WorldToScreenPoint(spectrumImage.transform.TransformPoint(transform.localPosition + halfImage));

        imageBoundsSize = imageBoundsTopRight - imageBoundsBottomLeft;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SelectColor(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SelectColor(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SelectColor(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SelectColor(eventData);
    }

    private void SelectColor(PointerEventData eventData)
    {
        if (eventData.position.x > imageBoundsTopRight.x || eventData.position.x < imageBoundsBottomLeft.x
            || eventData.position.y > imageBoundsTopRight.y || eventData.position.y < imageBoundsBottomLeft.y)
        {
            // Points outside the cached bounds are ignored, so dragging off the image keeps the
            // last color.
            return;
        }

        Vector2 normalizedPos = new Vector2((eventData.position.x - imageBoundsBottomLeft.x) / imageBoundsSize.x, (eventData.position.y - imageBoundsBottomLeft.y) / imageBoundsSize.y);
        // Example: bounds from x 100 to 300 and a pointer at 250 give 0.75, which on a
        // 256-pixel-wide texture reads column 192; GetPixel needs a readable texture.
        Color color = spectrumImage.sprite.texture.GetPixel(Mathf.FloorToInt(normalizedPos.x * spectrumImage.sprite.texture.width), Mathf.FloorToInt(normalizedPos.y * spectrumImage.sprite.texture.height));
        // Alpha is forced to 1 so transparent texels still give an opaque color.
        color.a = 1;
        colorPickerPopUp.ColorSelected(color);
    }
}
