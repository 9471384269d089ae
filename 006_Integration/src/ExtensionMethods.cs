/*
 * Extension helpers for Transform, RectTransform, Image, strings, lists and arrays. Most setters
 * read a vector property, change one axis with the private With overloads (axis 0 is x, 1 is y, 2
 * is z) and assign the whole vector back, because these properties return struct copies. The edge
 * setters work through offsetMin and offsetMax, and the list helpers change the list in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shorthands the program uses on engine and framework types: each Set... changes one component of
/// a vector property and keeps the others.
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// Replaces x and y at once and keeps the current world z.
    /// </summary>
    public static void SetPositionXY(this Transform transform, Vector2 xy)
    {
        transform.position = new Vector3(xy.x, xy.y, transform.position.z);
    }

    public static void SetPositionY(this Transform transform, float y) { transform.position = With(transform.position, 1, y); }
    public static void SetPositionZ(this Transform transform, float z) { transform.position = With(transform.position, 2, z); }
    public static void SetLocalPositionX(this Transform transform, float x) { transform.localPosition = With(transform.localPosition, 0, x); }
    public static void SetLocalPositionY(this Transform transform, float y) { transform.localPosition = With(transform.localPosition, 1, y); }
    public static void SetLocalPositionZ(this Transform transform, float z) { transform.localPosition = With(transform.localPosition, 2, z); }
    public static void SetEulerAngleX(this Transform transform, float x) { transform.eulerAngles = With(transform.eulerAngles, 0, x); }
    public static void SetEulerAngleY(this Transform transform, float y) { transform.eulerAngles = With(transform.eulerAngles, 1, y); }
    public static void SetEulerAngleZ(this Transform transform, float z) { transform.eulerAngles = With(transform.eulerAngles, 2, z); }
    public static void SetLocalEulerAngleX(this Transform transform, float x) { transform.localEulerAngles = With(transform.localEulerAngles, 0, x); }
    public static void SetLocalEulerAngleY(this Transform transform, float y) { transform.localEulerAngles = With(transform.localEulerAngles, 1, y); }
    public static void SetLocalEulerAngleZ(this Transform transform, float z) { transform.localEulerAngles = With(transform.localEulerAngles, 2, z); }
    public static void SetLocalScaleX(this Transform transform, float x) { transform.localScale = With(transform.localScale, 0, x); }
    public static void SetLocalScaleY(this Transform transform, float y) { transform.localScale = With(transform.localScale, 1, y); }
    public static void SetSizeDeltaX(this RectTransform rect, float x) { rect.sizeDelta = With(rect.sizeDelta, 0, x); }
    public static void SetSizeDeltaY(this RectTransform rect, float y) { rect.sizeDelta = With(rect.sizeDelta, 1, y); }
    public static void SetAnchoredPositionX(this RectTransform rect, float x) { rect.anchoredPosition = With(rect.anchoredPosition, 0, x); }
    public static void SetAnchoredPositionY(this RectTransform rect, float y) { rect.anchoredPosition = With(rect.anchoredPosition, 1, y); }

    /// <summary>
    /// v is a copy, so only the returned value carries the change. axis must be 0 to 2, or the
    /// indexer throws.
    /// </summary>
    static Vector3 With(Vector3 v, int axis, float value)
    {
        v[axis] = value;
        return v;
    }

    /// <summary>
    /// Same for Vector2, where axis is 0 or 1.
    /// </summary>
    static Vector2 With(Vector2 v, int axis, float value)
    {
        v[axis] = value;
        return v;
    }

    /// <summary>
    /// The edge setters place one edge at the given inset from its anchor (Unity's offsetMin/offsetMax,
    /// right and top counted inward) and keep the opposite edge.
    /// </summary>
    public static void SetLeft(this RectTransform rect, float left) { SetOffsetMin(rect, 0, left); }
    public static void SetBottom(this RectTransform rect, float bottom) { SetOffsetMin(rect, 1, bottom); }

    /// <summary>
    /// The inset is negated: SetRight(10) sets offsetMax.x to -10, which is 10 units in from the
    /// anchor.
    /// </summary>
    public static void SetRight(this RectTransform rect, float right) { rect.offsetMax = With(rect.offsetMax, 0, -right); }
    public static void SetTop(this RectTransform rect, float top) { rect.offsetMax = With(rect.offsetMax, 1, -top); }

    /// <summary>
    /// Moves the offsetMin edge and keeps offsetMax. offsetMax is read before either write changes
    /// it, size spans the two edges, and the pivot's share of size places the anchored position.
    /// For example, with pivot 0.5, offsetMax.x 100 and inset 20, size is 80 and anchoredPosition.x
    /// is 20 + 80 * 0.5 = 60, so the edges sit at 20 and 100.
    /// </summary>
    static void SetOffsetMin(RectTransform rect, int axis, float value)
    {
        float size = rect.offsetMax[axis] - value;
        rect.sizeDelta = With(rect.sizeDelta, axis, size);
        rect.anchoredPosition = With(rect.anchoredPosition, axis, value + size * rect.pivot[axis]);
    }

    public static void SetAlpha(this Image image, float alpha)
    {
        // Color is a struct, so the copy is changed and assigned back; red, green and blue keep
        // their values.
        Color c = image.color;
        c.a = alpha;
        image.color = c;
    }

    public static Vector3 ToVector3(this Vector2 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    /// <summary>
    /// Appends to a text from the language table. Texts are kept in reading order; right-to-left
    /// languages are shaped when shown (DravatiaTextComponent).
    /// </summary>
    public static string DravatiaAppend(this string text, string suffix)
    {
        return text + suffix;
    }

    public static string DravatiaPrepend(this string text, string prefix)
    {
        return prefix + text;
    }

    /// <summary>
    /// Both indices must be in range. Equal indices leave the list unchanged.
    /// </summary>
    public static void Swap<T>(this List<T> list, int a, int b)
    {
        T item = list[a];
        list[a] = list[b];
        list[b] = item;
    }

    /// <summary>
    /// Takes the item out of its place and inserts it at the other index.
    /// </summary>
    public static void Move<T>(this List<T> list, int from, int to)
    {
        // to counts positions in the list after the removal: moving 0 to 2 in [a, b, c, d] gives
        // [b, c, a, d].
        T item = list[from];
        list.RemoveAt(from);
        list.Insert(to, item);
    }

    /// <summary>
    /// Can be called on a null list, since it is an extension method.
    /// </summary>
    public static bool IsNullOrEmpty<T>(this List<T> list)
    {
        return list == null || list.Count == 0;
    }

    public static T Last<T>(this T[] array)
    {
        // Throws on an empty array, where the index is -1.
        return array[array.Length - 1];
    }

    public static string ConcatToString(this int[] values, string separator)
    {
        // A null array gives an empty string; {1, 2, 3} with ", " gives "1, 2, 3".
        return values == null ? "" : string.Join(separator, values);
    }
}
