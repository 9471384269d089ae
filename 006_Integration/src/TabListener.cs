/*
 * Moves keyboard focus between registered input fields on Tab, backwards when Shift is held,
 * wrapping at either end and skipping inactive fields. Callers can register a callback that
 * receives the newly focused field's RectTransform, which is used only when IsDynamic is true.
 * They can also register one that is told when focus wraps and in which direction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabListener : MonoBehaviour {
    public List<InputField> fields = new List<InputField>();

    public delegate void UpdatePosition(RectTransform rectTransform);
    private UpdatePosition dynamicCallback;

    public delegate void CycledList(bool up);
    private CycledList cycledCallback;

    private bool isDynamic = false;
    public bool IsDynamic {
        get {
            return isDynamic;
        }
        set {
            isDynamic = value;
        }
    }

    private EventSystem system;

    void Awake() {
        // The event system is captured once here, so a later change of EventSystem.current is not
        // seen.
        system = EventSystem.current;
    }

    void Update() {
        if(fields.Count > 0 && Input.GetKeyDown(KeyCode.Tab)) {

            if(system.currentSelectedGameObject != null) {
                var input = system.currentSelectedGameObject.GetComponent<InputField>();
                // Tab is ignored unless focus is on one of the registered fields.
                if(input != null && fields.Contains(input)) {

                    bool up = (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) ? true : false;

                    int index = fields.IndexOf(input);
                    index = up ? GetPreviousObjectInList(index) : GetNextObjectInList(index);

                    // Skips inactive fields. If every other field is inactive the loop comes back
                    // to the current one; if no field is active, Tab does nothing.
                    int steps = 0;
                    while(!fields[index].IsActive()) {
                        if(++steps >= fields.Count) {
                            return;
                        }
                        index = up ? GetPreviousObjectInList(index) : GetNextObjectInList(index);
                    }
                    // The current field is submitted before the next one is clicked, which moves
                    // focus to it.
                    input.OnSubmit(new BaseEventData(system));
                    fields[index].OnPointerClick(new PointerEventData(system));
                    if(isDynamic && dynamicCallback != null) {
                        dynamicCallback(fields[index].GetComponent<RectTransform>());
                    }
                }
            }

        }
    }

    /// <summary>
    /// With three fields, index 2 wraps to 0 and the wrap callback gets true; going back from 0
    /// gives 2 and false. Wraps that happen inside the skip loop also fire the callback.
    /// </summary>
    private int GetNextObjectInList(int current) {
        current++;
        if(current >= fields.Count) {
            current = 0;
            if(cycledCallback != null) {
                cycledCallback(true);
            }
        }

        return current;
    }

    private int GetPreviousObjectInList(int current) {
        current--;
        if(current < 0) {
            current = fields.Count - 1;
            if(cycledCallback != null) {
                cycledCallback(false);
            }
        }
        return current;
    }

    public void AddInputField(InputField inputField) {
        // Returning '\0' for a tab character keeps the Tab press from being typed into the field.
        inputField.onValidateInput += delegate (string input, int charIndex, char addedChar) {
            return addedChar == '\t' ? '\0' : addedChar;
        };
        fields.Add(inputField);
    }


    public void RemoveInputField(InputField inputField) {
        fields.Remove(inputField);
    }

    public void Clear() {
        fields.Clear();
    }

    public void SetUpdateCallback(UpdatePosition callback) {
        dynamicCallback = callback;
    }

    public void SetCycledCallback(CycledList callback) {
        cycledCallback = callback;
    }
}
