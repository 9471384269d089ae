// Stand-in for UnityEngine.UI.GridLayoutGroup: keeps the grid's settings; nothing is laid out here.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Has no startCorner, startAxis or childAlignment, unlike the engine's grid.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint
        {
            Flexible, FixedColumnCount, FixedRowCount
        }

        public RectOffset padding { get; set; } = new RectOffset(0, 0, 0, 0);
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }
}
