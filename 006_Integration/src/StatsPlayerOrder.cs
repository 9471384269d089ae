/// <summary>
/// Player list orders of the stats dialogs; as a selection limit, ALL is PlayerSelectionScroll's -1,
/// no limit.
/// </summary>
public enum StatsPlayerOrder
{
    ALL = -1,
}
