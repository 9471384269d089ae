namespace TaldeLin.Prancheta.TPInk
{
    /// <summary>
    /// Unit of a TabletPropertyMetrics; nothing sets one, so every metric keeps the default 0.
    /// </summary>
    public enum TabletPropertyMetricUnit
    {
    }
}
