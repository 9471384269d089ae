/// <summary>
/// The sport whose taxonomy tree ships with the program (TaxonomyManager.defaultTaxonomies).
/// </summary>
public static class Sport
{
    public const BoardManager.SPORTID DEFAULT = BoardManager.SPORTID.SOCCER;
}

/// <summary>
/// The notes dialog's name for the sports it offers taxonomies for.
/// </summary>
public static class SportModel
{
    public const BoardManager.SPORTID SOCCER = BoardManager.SPORTID.SOCCER;
}
