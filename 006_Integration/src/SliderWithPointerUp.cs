using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Slider that also reports its value when the pointer is released (the end of a drag).
/// </summary>
public class SliderWithPointerUp : Slider, IPointerUpHandler
{
    public class PointerUpEvent : UnityEvent<float> { }

    public PointerUpEvent EndDrag = new PointerUpEvent();

    public void OnPointerUp(PointerEventData eventData)
    {
        EndDrag.Invoke(value);
    }
}
