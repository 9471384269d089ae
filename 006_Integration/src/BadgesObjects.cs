/// <summary>
/// A set of badge icons on a player object on the board or in its details preview: the same icons,
/// found by the same names, as the roster tile's PlayerPreviewBadges.
/// </summary>
public class BadgesObjects : PlayerPreviewBadges
{
}
