using UnityEngine;

/// <summary>
/// Draws lines in immediate-mode GUI by stretching and rotating a 1x1 texture, so calls belong
/// inside OnGUI.
/// </summary>
public class Drawing
{
    public static Texture2D lineTex = null;
    public static void DrawLine(Rect rect) { DrawLine(rect, GUI.contentColor, 1.0f); }
    public static void DrawLine(Rect rect, Color color) { DrawLine(rect, color, 1.0f); }
    public static void DrawLine(Rect rect, float width) { DrawLine(rect, GUI.contentColor, width); }
    public static void DrawLine(Rect rect, Color color, float width) { DrawLine(new Vector2(rect.x, rect.y), new Vector2(rect.x + rect.width, rect.y + rect.height), color, width); }
    /// <summary>
    /// Outlines the front face of the bounds at max Z as four screen-space lines.
    /// </summary>
    public static void DrawLine(Bounds b, Color color, float width, Camera c)
    {
        Vector3[] points = new Vector3[4];

        points[0].x = b.min.x; points[0].y = b.min.y; points[0].z = b.max.z;
        points[1].x = b.min.x; points[1].y = b.max.y; points[1].z = b.max.z;
        points[2].x = b.max.x; points[2].y = b.max.y; points[2].z = b.max.z;
        points[3].x = b.max.x; points[3].y = b.min.y; points[3].z = b.max.z;

        DrawLine(points[0], points[1], color, width, c);
        DrawLine(points[1], points[2], color, width, c);
        DrawLine(points[2], points[3], color, width, c);
        DrawLine(points[3], points[0], color, width, c);
    }

    public static void DrawLine(Vector2 pointA, Vector2 pointB) { DrawLine(pointA, pointB, GUI.contentColor, 1.0f); }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color) { DrawLine(pointA, pointB, color, 1.0f); }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, float width) { DrawLine(pointA, pointB, GUI.contentColor, width); }
    public static void DrawLine(Vector3 pointA, Vector3 pointB, Color color, float width, Camera cam)
    {
        Vector3 vec = cam.WorldToScreenPoint(pointA);
        Vector3 vec2 = cam.WorldToScreenPoint(pointB);

        // GUI coordinates grow downward from the top, while screen points grow upward, so Y is
        // flipped.
        DrawLine(new Vector2(vec.x, Screen.height - vec.y), new Vector2(vec2.x, Screen.height - vec2.y), color, width);
    }
    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width)
    {
        // Save the current GUI matrix, since we're going to make changes to it.
        Matrix4x4 matrix = GUI.matrix;

        // Generate a single pixel texture if it doesn't exist
        if (!lineTex) { lineTex = new Texture2D(1, 1); }

        // Store current GUI color, so we can switch it back later,
        // and set the GUI color to the color parameter
        Color savedColor = GUI.color;
        GUI.color = color;

        // Determine the angle of the line.
        float angle = Vector3.Angle(pointB - pointA, Vector2.right);

        // Vector3.Angle always returns a positive number.
        // If pointB is above pointA, then angle needs to be negative.
        if (pointA.y > pointB.y) { angle = -angle; }

        // Use ScaleAroundPivot to adjust the size of the line.
        // We could do this when we draw the texture, but by scaling it here we can use
        //  non-integer values for the width and length (such as sub 1 pixel widths).
        // Note that the pivot point is at +.5 from pointA.y, this is so that the width of the line
        //  is centered on the origin at pointA.
        GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));

        // Set the rotation for the line.
        //  The angle was calculated with pointA as the origin.
        GUIUtility.RotateAroundPivot(angle, pointA);

        // Finally, draw the actual line.
        // We're really only drawing a 1x1 texture from pointA.
        // The matrix operations done with ScaleAroundPivot and RotateAroundPivot will make this
        //  render with the proper width, length, and angle.
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);

        // We're done.  Restore the GUI matrix and GUI color to whatever they were before.
        GUI.matrix = matrix;
        GUI.color = savedColor;
    }
}
