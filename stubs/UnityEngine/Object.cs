// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): only the members the game's scripts call, behaving as Unity does where they
// depend on it. Messages (Awake, OnEnable, Start, Update, OnDisable, ...) are found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            var go = original as GameObject;
            // Only GameObjects loaded as prefabs can be copied, whereas Unity's Instantiate also
            // clones scene objects and components.
            if (go == null || go.prefab == null) throw new ArgumentException("only prefabs loaded from Resources can be instantiated");
            return Prefab.Build(go.prefab, go.name);
        }

        public static void Destroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (!go) return;
            // Destruction, with its OnDisable and OnDestroy calls, happens at once, whereas Unity
            // delays it until after the current frame's update loop.
            if (go.activeInHierarchy) go.ChangeActive(false);
            go.transform.Detach();
            Engine.roots.Remove(go);
            foreach (var t in go.transform.Subtree()) { t.gameObject.destroyed = true; foreach (var c in t.gameObject.components) c.destroyed = true; }
            foreach (var b in go.transform.Subtree().SelectMany(t => t.gameObject.components).OfType<Behaviour>().Where(b => b.awoken)) Engine.Call(b, "OnDestroy");
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Whatever object is passed, its whole root is kept, whereas Unity keeps only root
            // objects and warns when it is given a child.
            go.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal string prefab;   // the JSON of a prefab loaded from Resources; such an object is an asset, not in the scene
        internal bool keep, hidden, inScene;
        bool active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (inScene) { this.inScene = true; Engine.roots.Add(this); }
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) ChangeActive(!was);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable down the subtree that changes with this object.</summary>
        internal void ChangeActive(bool on)
        {
            if (Prefab.building > 0) return;
            foreach (var t in transform.Subtree(true))
                foreach (var b in t.gameObject.components.OfType<Behaviour>().ToList())
                    if (on) b.Activate(); else b.Deactivate();
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = Attach((Component)Activator.CreateInstance(type));
            if (c is Behaviour b && activeInHierarchy && Prefab.building == 0) b.Activate();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

        public T[] GetComponentsInChildren<T>() { return transform.ComponentsBelow<T>(); }

        public static GameObject Find(string name)
        {
            return Engine.roots.SelectMany(r => r.transform.Subtree()).Select(t => t.gameObject).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var c in components.ToList())
                found |= Engine.Call(c, methodName, value);
            // A missing receiver is only logged, whereas Unity's SendMessage requires a receiver
            // by default and reports an error.
            if (!found) Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.ComponentsBelow<T>(); }
        /// <summary>What the screen print shows of this component, if anything.</summary>
        internal virtual string Describe() { return null; }
    }

    public class Behaviour : Component
    {
        internal bool awoken, enabledCalled, started;

        internal void Activate()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Engine.behaviours.Add(this); Engine.Call(this, "Awake"); }
            if (!enabledCalled && gameObject.activeInHierarchy) { enabledCalled = true; Engine.Call(this, "OnEnable"); }
        }

        internal void Deactivate()
        {
            Engine.StopRoutines(this);
            if (enabledCalled) { enabledCalled = false; Engine.Call(this, "OnDisable"); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, time = Time.time + time }); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitFor;
        internal int frame;
    }

    public sealed class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}
