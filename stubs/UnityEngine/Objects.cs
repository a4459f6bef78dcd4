// Stand-in for Unity's object model (Object, GameObject, Component, Transform, RectTransform,
// Behaviour, MonoBehaviour): only the members the project's scripts and the Player call. The
// lifecycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, Invoke) is run by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Object
    {
        public string name = "";
        internal bool destroyed;

        /// <summary>Like Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static void Destroy(Object target) { Engine.Destroy(target); }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is T) return (T)(Object)c;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool activeSelf = true;
        public string scene;

        public GameObject(string name = "GameObject", Transform parent = null)
        {
            this.name = name;
            scene = Engine.ActiveScene;
            // Every object gets a RectTransform here, while Unity gives a new GameObject a plain
            // Transform.
            transform = AddComponent<RectTransform>();
            if (parent != null) transform.SetParent(parent);
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            c.name = name;
            Engine.SetSerializedDefaults(c);
            components.Add(c);
            if (!(c is Transform)) Engine.Added(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            List<GameObject> tree = transform.Descendants().Select(t => t.gameObject).ToList();
            Dictionary<GameObject, bool> before = tree.ToDictionary(g => g, g => g.activeInHierarchy);
            activeSelf = value;
            foreach (GameObject g in tree)
                if (before[g] != g.activeInHierarchy)
                    foreach (Component c in g.components.ToList())
                        Engine.ActiveChanged(c, g.activeInHierarchy);
        }

        /// <summary>Only active objects are found, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation;

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Transform root { get { return parent == null ? this : parent.root; } }

        /// <summary>
        /// Leaves localPosition unchanged, unlike Unity, whose SetParent(parent) keeps the world
        /// position and so changes the local one.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Matches direct children by name only. Unity's Transform.Find also follows paths such as
        /// "a/b" down the hierarchy.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Max(0, Math.Min(index, parent.children.Count)), this);
        }

        internal IEnumerable<Transform> Descendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.Descendants()) yield return d;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Rect rect { get { return new Rect(sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
    }

    public class Coroutine { }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

        /// <summary>Runs the coroutine to its end at once, nested ones included.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                IEnumerator inner = routine.Current as IEnumerator;
                if (inner != null) StartCoroutine(inner);
            }
            return new Coroutine();
        }
    }
}
