// Stand-in for UnityEngine.UI.InputField: keeps its text, caret and selection. Setting the text fires
// onValueChanged when it changes; an edit starts when the field is selected or activated and ends, firing
// onEndEdit, on OnSubmit or when another object is selected, as the engine does. No keys arrive here.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        private string textValue = "";
        private int anchor;
        private int focus;
        private bool editing;

        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnValidateInput onValidateInput { get; set; }

        // Cut to characterLimit when one is set.
        public string text
        {
            get { return textValue; }
            set
            {
                string v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit)
                    v = v.Substring(0, characterLimit);
                if (textValue == v)
                    return;
                textValue = v;
                anchor = Clamp(anchor);
                focus = Clamp(focus);
                onValueChanged.Invoke(v);
            }
        }

        private int Clamp(int position) { return Mathf.Clamp(position, 0, textValue.Length); }

        public int selectionAnchorPosition { get { return anchor; } set { anchor = Clamp(value); } }
        public int selectionFocusPosition { get { return focus; } set { focus = Clamp(value); } }
        public int caretPosition { get { return focus; } set { anchor = focus = Clamp(value); } }

        public void MoveTextStart(bool shift)
        {
            focus = 0;
            if (!shift)
                anchor = 0;
        }

        public void MoveTextEnd(bool shift)
        {
            focus = textValue.Length;
            if (!shift)
                anchor = focus;
        }

        // Selects the field and starts an edit with all its text selected.
        public void ActivateInputField()
        {
            if (!IsActive() || !interactable)
                return;
            Select();
            BeginEdit();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                ActivateInputField();
        }

        // Ends the edit under way; a field not being edited starts one.
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !interactable)
                return;
            if (editing)
                EndEdit();
            else
                BeginEdit();
        }

        internal override void SelectionChanged(bool selected)
        {
            if (!selected)
                EndEdit();
            else if (IsActive() && interactable)
                BeginEdit();
        }

        private void BeginEdit()
        {
            editing = true;
            anchor = 0;
            focus = textValue.Length;
        }

        private void EndEdit()
        {
            if (!editing)
                return;
            editing = false;
            onEndEdit.Invoke(textValue);
        }
    }
}
