// Stand-in for UnityEngine.Rect: a 2D rectangle from its corner (x, y), width and height.
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
        {
            return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
        }

        public Vector2 min { get { return new Vector2(Mathf.Min(x, x + width), Mathf.Min(y, y + height)); } }
        public Vector2 max { get { return new Vector2(Mathf.Max(x, x + width), Mathf.Max(y, y + height)); } }

        // Inclusive of the min edges, exclusive of the max edges, as in the engine.
        public bool Contains(Vector2 point)
        {
            Vector2 lo = min, hi = max;
            return point.x >= lo.x && point.x < hi.x && point.y >= lo.y && point.y < hi.y;
        }
    }
}
