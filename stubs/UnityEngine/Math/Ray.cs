// Stand-in for UnityEngine.Ray and UnityEngine.RaycastHit: a ray from an origin along a unit direction, and
// what a cast of it hit (nothing is ever hit here: physics moves and hits nothing).
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
