// Stand-in for UnityEngine.Matrix4x4, the GUI's transformation matrix: nothing reads its values, since the
// GUI draws nothing.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            return new Matrix4x4();
        }
    }
}
