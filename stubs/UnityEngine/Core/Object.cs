// Stand-in for UnityEngine.Object: the base of every engine object. Keeps its name; once destroyed it
// compares equal to null and tests false, as in the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return (other == null || other is Object) && this == other as Object; }
        public override int GetHashCode() { return base.GetHashCode(); }

        static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null)
                return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // The engine destroys at the end of the frame; here it is done at once.
        public static void Destroy(Object obj) { DestroyImmediate(obj); }

        public static void DestroyImmediate(Object obj)
        {
            // A Transform is quietly left alone here, whereas Unity refuses to destroy a Transform
            // and logs an error.
            if (!Alive(obj) || obj is Transform)
                return;
            if (obj is GameObject)
                ((GameObject)obj).DestroyTree();
            else if (obj is Component)
                ((Component)obj).gameObject.RemoveComponent((Component)obj);
            obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            GameObject g = copy as GameObject ?? (copy as Component)?.gameObject;
            if ((object)g != null)
            {
                g.transform.position = position;
                g.transform.rotation = rotation;
            }
            return copy;
        }

        // A GameObject (or a component's GameObject) is copied with its children and components; references
        // inside the copied tree point at the copies, as in the engine. Other objects are copied field by field.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (!Alive(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            GameObject source = comp != null ? comp.gameObject : original as GameObject;
            if (source == null)
            {
                // This is a shallow copy, so reference fields such as lists and arrays stay shared
                // with the original. Unity instead copies the serialized fields of a
                // non-GameObject object.
                Object clone = (Object)original.MemberwiseClone();
                clone.name = original.name + "(Clone)";
                return (T)clone;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map);
            foreach (Object o in map.Values)
                for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(o) as Object;
                        if ((object)value != null && map.ContainsKey(value))
                            f.SetValue(o, map[value]);
                    }
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, parent == null);
            return (T)map[original];
        }
    }
}
