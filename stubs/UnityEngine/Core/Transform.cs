// Stand-ins for UnityEngine.Transform and RectTransform: the hierarchy (parent, ordered children) and the
// local position, rotation and scale, from which world values are worked out through the parents.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentT;
        Vector3 local;

        public virtual Vector3 localPosition { get { return local; } set { local = value; } }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Detach();
            parentT = p;
            if (p != null)
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            gameObject.Activate();
        }

        internal void Detach()
        {
            if (parentT != null)
                parentT.children.Remove(this);
            parentT = null;
        }

        /// <summary>
        /// A root transform gives 0 here, whereas in Unity a root's index is its place among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return parentT != null ? parentT.children.IndexOf(this) : 0; }

        public void SetSiblingIndex(int index)
        {
            // Root transforms keep their order here, whereas Unity reorders a root among the
            // scene's root objects.
            if (parentT == null)
                return;
            parentT.children.Remove(this);
            parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        // A name, or a path of names joined by '/', below this transform.
        public Transform Find(string path)
        {
            int cut = path.IndexOf('/');
            Transform child = children.FirstOrDefault(c => c.name == (cut < 0 ? path : path.Substring(0, cut)));
            return cut < 0 || child == null ? child : child.Find(path.Substring(cut + 1));
        }

        // True when this transform's path ends with the given one ("a/b"; "/a" names a root).
        internal bool HasPath(string path)
        {
            int cut = path.LastIndexOf('/');
            if (cut < 0 || name != path.Substring(cut + 1))
                return cut < 0 && name == path;
            return cut == 0 ? parentT == null : parentT != null && parentT.HasPath(path.Substring(0, cut));
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentT != null ? parentT.TransformPoint(p) : p;
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null)
                p = parentT.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        // Moves along this transform's own axes.
        public void Translate(float x, float y, float z) { position += TransformDirection(new Vector3(x, y, z)); }

        public Vector3 position
        {
            get { return parentT != null ? parentT.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentT != null ? parentT.rotation * localRotation : localRotation; }
            set { localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT != null ? Vector3.Scale(parentT.lossyScale, localScale) : localScale; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position)
                rotation = Quaternion.LookRotation(worldPosition - position);
        }

        // The engine's older form: turns by an angle in radians about a world axis through this transform.
        public void RotateAround(Vector3 axis, float angle)
        {
            Vector3 v = axis.normalized * Mathf.Sin(angle / 2f);
            rotation = new Quaternion(v.x, v.y, v.z, Mathf.Cos(angle / 2f)) * rotation;
        }

        internal void CopyTo(Transform t)
        {
            t.children = children;
            t.parentT = parentT;
            if (parentT != null)
                parentT.children[parentT.children.IndexOf(this)] = t;
            children.ForEach(c => c.parentT = t);
            t.localPosition = localPosition;
            t.localRotation = localRotation;
            t.localScale = localScale;
        }

        internal override Component Clone()
        {
            Transform t = (Transform)base.Clone();
            t.children = new List<Transform>();
            return t;
        }
    }

    // Its position is kept as the anchored position, the pivot's offset from the anchors' point in the parent's rect.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition { get; set; }
        float z;

        Vector2 AnchorPoint()
        {
            RectTransform p = parent as RectTransform;
            if (p == null)
                return Vector2.zero;
            Rect r = p.rect;
            return new Vector2(r.x + r.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), r.y + r.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
        }

        public override Vector3 localPosition
        {
            get { Vector2 a = AnchorPoint() + anchoredPosition; return new Vector3(a.x, a.y, z); }
            set { anchoredPosition = (Vector2)value - AnchorPoint(); z = value.z; }
        }

        public Rect rect
        {
            get
            {
                RectTransform p = parent as RectTransform;
                Vector2 size = sizeDelta;
                if (p != null)
                    size += new Vector2(p.rect.width * (anchorMax.x - anchorMin.x), p.rect.height * (anchorMax.y - anchorMin.y));
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + new Vector2(sizeDelta.x * (1f - pivot.x), sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
            }
        }

        // Bottom left, top left, top right, bottom right, in world space.
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }
    }

    public static class RectTransformUtility
    {
        // Where the screen point's ray from the camera (straight on without one) meets the rect's plane, in the
        // rect's local space; false when the ray runs alongside or away from the plane.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - 1f), Vector3.forward);
            Vector3 normal = rect.rotation * Vector3.back;
            float along = Vector3.Dot(ray.direction, normal);
            float distance = along != 0f ? Vector3.Dot(rect.position - ray.origin, normal) / along : -1f;
            localPoint = distance >= 0f ? (Vector2)rect.InverseTransformPoint(ray.origin + ray.direction * distance) : Vector2.zero;
            return distance >= 0f;
        }
    }
}
