using Integration.API;

/// <summary>
/// Provider types by the TPedia dialogs' names: the user's own TPedia profiles (TPediaSettings.TPediaProfile).
/// </summary>
public static class TPediaProfileTypes
{
    public const PROVIDER_TYPE Self = PROVIDER_TYPE.VELROTRA;
}
