// Stand-in for UnityEngine.AnimationCurve and UnityEngine.Keyframe: a curve through keys sorted by time,
// evaluated as the engine does: cubic Hermite between keys (a step where a tangent is infinite), held flat
// before the first key and after the last.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        private readonly List<Keyframe> keyList = new List<Keyframe>();

        public Keyframe[] keys { get { return keyList.ToArray(); } }
        public int length { get { return keyList.Count; } }
        public Keyframe this[int index] { get { return keyList[index]; } }

        // Index of the added key, or -1 when a key already has that time.
        public int AddKey(Keyframe key)
        {
            int i = keyList.FindIndex(k => k.time >= key.time);
            if (i < 0)
                i = keyList.Count;
            else if (keyList[i].time == key.time)
                return -1;
            keyList.Insert(i, key);
            return i;
        }

        public float Evaluate(float time)
        {
            if (keyList.Count == 0)
                return 0f;
            if (time <= keyList[0].time)
                return keyList[0].value;
            int i = keyList.FindIndex(k => k.time > time);
            if (i < 0)
                return keyList[keyList.Count - 1].value;
            Keyframe a = keyList[i - 1], b = keyList[i];
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
                return a.value;
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
