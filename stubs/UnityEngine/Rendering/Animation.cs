// Stand-ins for UnityEngine's animation: Animator (keeps its parameters; plays no clips, so it has no current
// state or clip), StateMachineBehaviour, AnimationClip, and UnityEngine.Animations.ParentConstraint, which
// keeps its sources and moves nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms }

    public class AnimationClip : Object
    {
        public float length { get { return 0f; } }
        public float apparentSpeed { get { return 0f; } }
        public Vector3 averageSpeed { get { return Vector3.zero; } }
    }

    public struct AnimatorStateInfo
    {
        public float speed { get { return 0f; } }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get { return null; } }
        public float weight { get { return 0f; } }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }

        /// <summary>
        /// Not the engine's hash: the values differ from the engine's, and string.GetHashCode can
        /// change between runs, so they match only hashes made by this method in the same process.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }

        T Get<T>(int id)
        {
            object value;
            return parameters.TryGetValue(id, out value) ? (T)value : default(T);
        }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { parameters[id] = true; }

        public void Play(string stateName) { }
        public void Play(int stateNameHash, int layer, float normalizedTime) { }
        public void Update(float deltaTime) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}

namespace UnityEngine.Animations
{
    [System.Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }

    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    public class ParentConstraint : Behaviour
    {
        readonly List<ConstraintSource> sources = new List<ConstraintSource>();

        public float weight { get; set; } = 1f;
        public bool constraintActive { get; set; }
        public Axis rotationAxis { get; set; } = Axis.X | Axis.Y | Axis.Z;
        public Vector3 translationAtRest { get; set; }
        public int sourceCount { get { return sources.Count; } }

        public int AddSource(ConstraintSource source)
        {
            sources.Add(source);
            return sources.Count - 1;
        }

        public void RemoveSource(int index) { sources.RemoveAt(index); }
        public void SetTranslationOffset(int index, Vector3 offset) { }
    }
}
