/*
 * Collects a post's title, date, type and attach flag, checks the date as it is typed, and returns
 * everything through a callback. StartDialog resets the fields, picks the date format by language,
 * limits the date field to that format's length and registers the listeners. OnDateChanged keeps
 * validDate current, and OkButtonClicked keeps the dialog open while the date is invalid. The two
 * type toggles are kept opposite to each other. Cancel also fires the callback, with null strings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/*
 * Repository POST type input dialog
 */
public class RepositoryPostInputDialog : DefaultDialogController
{

    public enum POST_TYPE { POST, SESSION };

    /// <summary>
    /// The format shown to the user; the _En format is used for parsing and is passed back to the
    /// caller.
    /// </summary>
    string m_DateFormat = "";
    string m_DateFormat_En = "";

    public RectTransform background;
    public InputField titleInputField;
    public InputField dateInputFIeld;
    public Text dateTextTitle;
    public Toggle attach;

    public Toggle typePost;
    public Toggle typeSession;

    RepositoryPostInputDialogCallback dialogCallback;
    bool validDate = true;

    public void StartDialog(string titleInitialValue, string dateInitialValue, RepositoryPostInputDialogCallback callback)
    {
        titleInputField.text = "";
        dateInputFIeld.text = "";
        validDate = true;

        if (titleInitialValue != null)
        {
            titleInputField.text = titleInitialValue;
        }
        if (dateInitialValue != null)
        {
            dateInputFIeld.text = dateInitialValue;
        }

        dialogCallback = callback;

        m_DateFormat = DravatiaText.Repositories.DATE_FORMAT;
        m_DateFormat_En = DravatiaText.Repositories.DATE_FORMAT_EN;

        if (DravatiaManager.GetCurrentLanguage().Contains("English"))
        {
            // Lowercase "mm" is only for display. OnDateChanged turns it into "MM" before parsing,
            // because "mm" means minutes in .NET patterns.
            m_DateFormat = "mm/dd/yyyy";
            m_DateFormat_En = "mm/dd/yyyy";
        }

        dateTextTitle.text = DravatiaText.DATE_LABEL + ": (" + m_DateFormat + ")";
        // The date field accepts exactly as many characters as the format, for example 10 for
        // "mm/dd/yyyy".
        dateInputFIeld.characterLimit = m_DateFormat.Length;

        typePost.onValueChanged.AddListener(TypePostToggleEvent);
        typeSession.onValueChanged.AddListener(TypeSessionToggleEvent);
        this.titleInputField.Select();

        dateInputFIeld.onValueChanged.AddListener((string value) => { OnDateChanged(); });
    }

    private void OnDateChanged()
    {
        validDate = true;

        if (string.IsNullOrEmpty(dateInputFIeld.text))
        {
            // If is empty, use the default text color
            dateInputFIeld.transform.Find("Text").GetComponent<Text>().color = new Color(32/255f, 32 / 255f, 32 / 255f);
        }

        try
        {
            // Parses with the current culture, because the provider is null. Text that does not
            // match the pattern exactly turns red and marks the date invalid.
            DateTime test = DateTime.ParseExact(dateInputFIeld.text, m_DateFormat_En.Replace("mm", "MM"), null);

            // Date is valid, leave it as it is
            dateInputFIeld.transform.Find("Text").GetComponent<Text>().color = new Color(32 / 255f, 32 / 255f, 32 / 255f);
        }
        catch
        {
            dateInputFIeld.transform.Find("Text").GetComponent<Text>().color = Color.red;
            validDate = false;
        }
    }

    private void TypePostToggleEvent(bool active)
    {
        // Switching one type on switches the other off, and switching it off switches the other
        // on.
        typeSession.isOn = !active;
    }

    private void TypeSessionToggleEvent(bool active)
    {
        typePost.isOn = !active;
    }

    public override void OkButtonClicked()
    {
        // An invalid date puts focus back in the date field and leaves the dialog open.
        if ( !validDate )
        {
            dateInputFIeld.Select();
            dateInputFIeld.ActivateInputField();
            return;
        }

        // The values are read before EndDialog closes the dialog.
        string titleString = titleInputField.text;
        string dateString = dateInputFIeld.text;
        EndDialog();

        if (dialogCallback != null)
        {
            // Passes the English-based format so that the receiver can parse the date string.
            dialogCallback(TextInputDialog.DialogResult.ok, titleString, dateString, m_DateFormat_En, typePost.isOn ? POST_TYPE.POST : POST_TYPE.SESSION, attach.isOn);
        }
    }

    public override void CancelButtonClicked()
    {
        EndDialog();
        if (dialogCallback != null)
        {
            // Cancel reports null strings, the POST type and no attachment.
            dialogCallback(TextInputDialog.DialogResult.cancel, null, null, null, POST_TYPE.POST, false);
        }
    }

    void EndDialog()
    {
        DialogController.Instance.CloseRepositoryPostInputDialog();
    }

    public delegate void RepositoryPostInputDialogCallback(TextInputDialog.DialogResult result, string title, string date, string dateFormat, POST_TYPE postType, bool attachProject );
}
