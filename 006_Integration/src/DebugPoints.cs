using TaldeLin.Prancheta.TPInk;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;

/// <summary>
/// Draws editor gizmos for lists of points. The constructor stores each new instance in the static
/// field, so the last one built is the one reached through instance.
/// </summary>
public class DebugPoints : MonoBehaviour
{
    public static DebugPoints instance;

    public List<Point[]> debugPoints = new List<Point[]>();

    public float gizmoSize = 0.1f;
    public DebugPoints()
    {
        instance = this;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1f, 1f, 1f);
        Collider col = FieldController.GetFieldGameObject().GetComponent<Collider>();
        Vector2 size = new Vector2(col.bounds.size.x, col.bounds.size.y);
        Vector3 pos = new Vector3(col.bounds.min.x, col.bounds.max.y,  col.bounds.min.z);
        int count = 0;
        foreach (var debugPointsList in debugPoints)
        {
            // The red channel falls by 1/Count per list: with 4 lists the colours start at red 1,
            // 0.75, 0.5 and 0.25, with green and blue at 1.
            Gizmos.color = new Color(1f - (count * (1f / debugPoints.Count)), 1f, 1f);
            foreach (var point in debugPointsList)
            {
                // Point X and Y are fractions of the field collider's bounds, measured from its
                // top-left corner with Y growing downward; X=0.5, Y=0.5 lands at the centre.
                Gizmos.DrawSphere(new Vector3(pos.x + point.X * size.x, pos.y - point.Y * size.y, pos.z - InkOverlay.DEFAULT_Z), gizmoSize);
            }
            count++;
        }
    }
}
