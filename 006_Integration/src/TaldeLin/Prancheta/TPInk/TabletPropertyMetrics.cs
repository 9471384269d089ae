/*
 * The value range, resolution and unit of one reported tablet property.
 */
namespace TaldeLin.Prancheta.TPInk {
    public struct TabletPropertyMetrics 
    {
        public int Maximum;
        public int Minimum;
        public float Resolution;
        public TabletPropertyMetricUnit Units;
    }
}
