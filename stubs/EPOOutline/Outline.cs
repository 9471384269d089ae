// Stands in for Easy Performant Outline (EPOOutline): the outline components keep their settings and
// targets and draw nothing.
using System.Collections.Generic;
using UnityEngine;

namespace EPOOutline
{
    public class Outliner : MonoBehaviour
    {
        public float DilateShift { get; set; } = 1f;
    }

    public class OutlineParameters
    {
        public Color Color { get; set; }
        public Material FillPass { get; } = new Material();
    }

    public class OutlineTarget
    {
        public bool ForceRecalculateBounds { get; set; }

        public OutlineTarget(Renderer renderer)
        {
        }
    }

    public class Outlinable : MonoBehaviour
    {
        public OutlineParameters OutlineParameters { get; } = new OutlineParameters();
        public List<OutlineTarget> OutlineTargets { get; } = new List<OutlineTarget>();
    }
}
