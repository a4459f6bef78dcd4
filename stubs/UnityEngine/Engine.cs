// Stand-in for Unity's player loop: keeps the loaded objects, calls the lifecycle methods by name as
// Unity does (Awake when added, OnEnable, every Start before the first Update, Update each frame,
// Invoke after play time, OnDisable/OnDestroy, OnApplicationQuit) and loads scenes at the end of a
// frame through the builder the host (the Player) registers. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<Component> awakeQueue = new List<Component>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static bool building;
        private static string pendingScene;

        /// <summary>Builds the objects of the named scene; set by the host.</summary>
        public static Action<string> SceneBuilder;
        public static string ActiveScene = "";
        /// <summary>Every exception a script threw; Unity logs them and plays on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null) behaviours.Add(b);
            if (building) awakeQueue.Add(c);
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        private static void Wake(Component c)
        {
            if (!awoken.Add(c)) return;
            Call(c, "Awake");
            Behaviour b = c as Behaviour;
            if (!c.destroyed && (b == null || b.enabled)) Call(c, "OnEnable");
        }

        internal static void ActiveChanged(Component c, bool active)
        {
            if (active && !awoken.Contains(c)) { Wake(c); return; }
            Behaviour b = c as Behaviour;
            if (awoken.Contains(c) && (b == null || b.enabled)) Call(c, active ? "OnEnable" : "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (awoken.Contains(b)) Call(b, enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>Fills null serialized fields (public or [SerializeField]) as the Unity inspector would.</summary>
        internal static void SetSerializedDefaults(object o)
        {
            for (Type t = o.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (typeof(UnityEventBase).IsAssignableFrom(ft)) f.SetValue(o, Activator.CreateInstance(ft));
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float delay)
        {
            invokes.Add(Tuple.Create(b, method, Time.time + delay));
        }

        internal static void Destroy(Object target)
        {
            if (target != null && !destroyQueue.Contains(target)) destroyQueue.Add(target);
        }

        public static void LoadScene(string name) { pendingScene = name; }

        /// <summary>No scene load is pending and every live behaviour has had its Start.</summary>
        public static bool Settled
        {
            get { return pendingScene == null && behaviours.All(b => b.destroyed || started.Contains(b) || !Live(b)); }
        }

        /// <summary>The live behaviours, in the order they were added.</summary>
        public static List<MonoBehaviour> Behaviours() { return behaviours.Where(b => !b.destroyed).ToList(); }

        /// <summary>One frame of play time dt: Start, Update, due invokes, destroys, then a pending scene load.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!Live(b) || started.Contains(b)) continue;
                started.Add(b);
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Live(b) && started.Contains(b)) Call(b, "Update");
            foreach (var inv in invokes.Where(i => i.Item3 <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.Item1.destroyed) Call(inv.Item1, inv.Item2);
            }
            Input.EndFrame();
            ProcessDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
                    DestroyNow(go);
                Build(name);
            }
        }

        /// <summary>Builds a scene: objects are made by the host's builder, then woken in order.</summary>
        private static void Build(string name)
        {
            ActiveScene = name;
            building = true;
            try { SceneBuilder?.Invoke(name); }
            finally { building = false; }
            List<Component> queue = awakeQueue.ToList();
            awakeQueue.Clear();
            foreach (Component c in queue)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            ProcessDestroys();
        }

        private static bool Live(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && awoken.Contains(b);
        }

        private static void ProcessDestroys()
        {
            List<Object> queue = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (Object o in queue)
            {
                GameObject go = o as GameObject;
                if (go != null) DestroyNow(go);
                else if (o is Component c && !c.destroyed) DestroyComponent(c);
            }
        }

        private static void DestroyNow(GameObject go)
        {
            foreach (Transform t in go.transform.Descendants().Reverse().ToList())
            {
                GameObject g = t.gameObject;
                if (g.destroyed) continue;
                bool active = g.activeInHierarchy;
                foreach (Component c in g.components.ToList())
                {
                    if (active && awoken.Contains(c) && (!(c is Behaviour b) || b.enabled)) Call(c, "OnDisable");
                    DestroyComponent(c);
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.SetParent(null);
        }

        private static void DestroyComponent(Component c)
        {
            if (awoken.Contains(c)) Call(c, "OnDestroy");
            c.destroyed = true;
            behaviours.Remove(c as MonoBehaviour);
            awoken.Remove(c);
            started.Remove(c);
            invokes.RemoveAll(i => i.Item1 == c);
        }

        /// <summary>OnApplicationQuit on every live behaviour, then every object is destroyed.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (!b.destroyed) Call(b, "OnApplicationQuit");
            Reset();
        }

        /// <summary>Destroys every object and clears the loop, as at the end of play.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            awoken.Clear();
            started.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            ActiveScene = "";
            Time.time = 0f;
        }

        /// <summary>Calls a lifecycle or invoked method by name, of any access, as Unity does.</summary>
        internal static void Call(object target, string method)
        {
            MethodInfo m = null;
            for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, null);
                IEnumerator routine = result as IEnumerator;
                if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.Log("Exception in " + target.GetType().Name + "." + method + ": " + e.InnerException);
            }
        }
    }
}
