/// <summary>
/// Types of the native confirmation dialog (TPSettingsDialog.ShowConfirmationDialog): the Windows
/// message box's icon flags.
/// </summary>
public static class DialogType
{
    public const int warning = 0x30;
}
