/// <summary>
/// Supplies the taxonomy cache path and ID, and reports whether the default profile is in use.
/// </summary>
public interface ITaxonomyProvider
{
    string GetTaxonomyCachePath();
    string GetTaxonomyCacheId();
    bool isDefaultProfile();
}
