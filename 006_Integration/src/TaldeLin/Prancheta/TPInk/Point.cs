using System;
using System.Runtime.Serialization;

namespace TaldeLin.Prancheta.TPInk
{
    /// <summary>
    /// A stroke point in stroke space: 0..1 across the board collider, Y growing downward.
    /// Saved ink holds the point relative to the whole field, which is the collider widened by
    /// V1x (V1y) of its size on each side: saved = (X + V1x) / (1 + 2 V1x), read back the other way.
    /// </summary>
    [Serializable]
    public struct Point : ISerializable
    {
        public static float V1x;
        public static float V1y;

        public float X;
        public float Y;

        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }

        public Point(SerializationInfo info, StreamingContext context)
        {
            X = info.GetSingle("X") * (1 + 2 * V1x) - V1x;
            Y = info.GetSingle("Y") * (1 + 2 * V1y) - V1y;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("X", (X + V1x) / (1 + 2 * V1x));
            info.AddValue("Y", (Y + V1y) / (1 + 2 * V1y));
        }
    }
}
