/*
 * Wraps a Slider so code can set its value, and passes each value given to OnSliderValueChanged on
 * to an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropDownSlider : MonoBehaviour {
    public Slider slider;
    public System.Action<float> callback;
    
    public void SetSliderValue(float value)
    {
        slider.value = value;
    }

    public void OnSliderValueChanged(float value)
    {
        if(callback != null)
        {
            callback(value);
        }
    }
}
