/*
 * Turns keyboard shortcuts into menu actions once per frame. Update first reads the held state of
 * four modifier key pairs, whether a dialog is open and whether the 2D view is active. Then, for
 * each watched key pressed this frame, it logs the key and that state and, if its conditions hold,
 * calls a handler on UIMaster's menu objects or on DialogController. N, O, S, E and Return need
 * Control held, the 2D view active and no dialog open. Escape needs no modifier and depends only
 * on the view and the dialog state.
 */
using UnityEngine;

public class MacShortcuts : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Modifiers are read with GetKey, which reports a held key, so a shortcut fires when the
        // letter goes down while the modifier is already pressed, e.g. holding Control and then
        // tapping S.
        bool command = GetCommandKey();
        bool shift = GetShiftKey();
        bool alt = GetAltKey();
        bool control = GetControlKey();

        // Dialog and view state are read once, before any key branch, so every branch this frame
        // tests the same values, even if an earlier branch's handler opens or closes a dialog.
        bool dialog = DialogController.Instance.IsDialogOpen();
        bool is2dView = MainButtons.is2DView;

        // GetKeyDown is true only on the frame the key goes down, so holding N with Control runs
        // the handler once rather than every frame.
        if (Input.GetKeyDown(KeyCode.N))
        {
            Debug.Log("Input: N");
            Debug.Log("State status: " +
                         "\nCommand: " + command.ToString() +
                         "\nShift: " + shift.ToString() +
                         "\nAlt: " + alt.ToString() +
                         "\nControl: " + control.ToString() +
                         "\nDialog: " + dialog.ToString() +
                         "\nis2dView: " + is2dView.ToString());

            // With no dialog open, the shortcut cannot trigger a second action behind a dialog
            // that is already waiting for input.
            if (control && is2dView && !dialog)
            {
                UIMaster.Instance.menuButtons.NewProjectButtonClicked();
            }
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            Debug.Log("Input: O");
            Debug.Log("State status: " +
                             "\nCommand: " + command.ToString() +
                             "\nShift: " + shift.ToString() +
                             "\nAlt: " + alt.ToString() +
                             "\nControl: " + control.ToString() +
                             "\nDialog: " + dialog.ToString() +
                             "\nis2dView: " + is2dView.ToString());

            if (control && is2dView && !dialog)
            {
                UIMaster.Instance.menuButtons.OpenButtonClicked();
            }
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            Debug.Log("Input: S");
            Debug.Log("State status: " +
                            "\nCommand: " + command.ToString() +
                            "\nShift: " + shift.ToString() +
                            "\nAlt: " + alt.ToString() +
                            "\nControl: " + control.ToString() +
                            "\nDialog: " + dialog.ToString() +
                            "\nis2dView: " + is2dView.ToString());

            if (control && is2dView && !dialog)
            {
                // Shift chooses the variant: Control+Shift+S calls SaveAsButtonClicked, and
                // Control+S alone calls SaveButtonClicked.
                if (shift)
                {
                    UIMaster.Instance.menuButtons.SaveAsButtonClicked();
                } else
                {
                    UIMaster.Instance.menuButtons.SaveButtonClicked();
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log("Input: E");
            Debug.Log("State status: " +
                             "\nCommand: " + command.ToString() +
                             "\nShift: " + shift.ToString() +
                             "\nAlt: " + alt.ToString() +
                             "\nControl: " + control.ToString() +
                             "\nDialog: " + dialog.ToString() +
                             "\nis2dView: " + is2dView.ToString());

            if (control && is2dView && !dialog)
            {
                UIMaster.Instance.menuButtons.ExportButtonClicked();
            }
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            Debug.Log("Input: Return");
            Debug.Log("State status: " +
                             "\nCommand: " + command.ToString() +
                             "\nShift: " + shift.ToString() +
                             "\nAlt: " + alt.ToString() +
                             "\nControl: " + control.ToString() +
                             "\nDialog: " + dialog.ToString() +
                             "\nis2dView: " + is2dView.ToString());

            if (control && is2dView && !dialog)
            {
                UIMaster.Instance.menuButtons.FieldButtonClicked();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Input: Escape");
            Debug.Log("State status: " +
                             "\nCommand: " + command.ToString() +
                             "\nShift: " + shift.ToString() +
                             "\nAlt: " + alt.ToString() +
                             "\nControl: " + control.ToString() +
                             "\nDialog: " + dialog.ToString() +
                             "\nis2dView: " + is2dView.ToString());

            // In the 2D view, Escape only cancels an open dialog and does nothing otherwise.
            // Outside the 2D view, it always calls the 3D menu's exit handler, whether or not a
            // dialog is open.
            if (is2dView)
            {
                if (dialog)
                {
                    DialogController.Instance.CancelButtonClicked();
                }
            } else
            {
                UIMaster.Instance.menu3D.buttons3DController.ExitButtonClicked();
            }
        }
    }
    /// <summary>
    /// Each helper ORs the left and right keys, so either side of the keyboard counts as held.
    /// </summary>
    bool GetCommandKey()
    {
        return Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
    }
    bool GetShiftKey()
    {
        return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    }
    bool GetAltKey()
    {
        return Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
    }
    bool GetControlKey()
    {
        return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
    }
}
