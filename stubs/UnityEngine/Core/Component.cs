// Stand-ins for UnityEngine.Component, Behaviour and MonoBehaviour: a component belongs to one GameObject
// and reaches its siblings through it. The engine's messages (Awake, OnEnable, Start, ...) are found by name,
// of any visibility, and called as the engine calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();
        bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        /// <summary>
        /// This stub compares any string as it stands; Unity reports an error when the tag is not
        /// one defined in the project.
        /// </summary>
        public bool CompareTag(string tag) { return gameObject.tag == tag; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return gameObject.components.FirstOrDefault(c => c.GetType().Name == type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        // Calls the engine message of that name, if this component's class declares one; returns its result.
        internal object Send(string message)
        {
            var key = Tuple.Create(GetType(), message);
            MethodInfo m;
            if (!messages.TryGetValue(key, out m))
            {
                for (Type t = GetType(); m == null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            try
            {
                return m == null ? null : m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal virtual void Wake()
        {
            if (awoken)
                return;
            awoken = true;
            Send("Awake");
        }

        internal virtual void Destroyed()
        {
            if (awoken)
                Send("OnDestroy");
        }

        internal virtual Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool enabledSelf = true;
        bool onEnableSent;

        public bool enabled
        {
            get { return enabledSelf; }
            set
            {
                enabledSelf = value;
                if (!value)
                    Disable();
                else if (gameObject != null)
                    gameObject.Activate();
            }
        }

        public bool isActiveAndEnabled { get { return enabledSelf && !destroyed && gameObject.activeInHierarchy; } }

        internal override void Wake()
        {
            base.Wake();
            if (enabledSelf && !onEnableSent)
            {
                onEnableSent = true;
                Send("OnEnable");
            }
        }

        internal void Disable()
        {
            if (!onEnableSent)
                return;
            onEnableSent = false;
            Send("OnDisable");
        }

        internal override Component Clone()
        {
            Behaviour b = (Behaviour)base.Clone();
            b.onEnableSent = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.Start(new Coroutine(this, routine));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in PlayerLoop.coroutines.Where(c => c.owner == this))
                c.done = true;
        }

        internal override Component Clone()
        {
            MonoBehaviour b = (MonoBehaviour)base.Clone();
            b.started = false;
            return b;
        }
    }
}
