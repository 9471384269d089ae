// Stand-in for UnityEngine.RectOffset: the padding of a layout, in pixels from each edge.
namespace UnityEngine
{
    public class RectOffset
    {
        public RectOffset(int left, int right, int top, int bottom) { }
    }
}
