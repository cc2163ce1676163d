// Stand-in for the Unity engine (UnityEngine.dll): objects, components, the lifecycle and
// coroutines, driven one frame at a time by the host through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    #region Attributes
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    /// <summary>
    /// AddComponent adds the named component types first when the object lacks them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
    #endregion

    #region Objects
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>
        /// Destroys a GameObject with its children, or removes one component, calling OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && !(c is Transform))
            {
                c.gameObject?.components.Remove(c);
                c.Kill();
            }
            else obj.destroyed = true;
        }

        /// <summary>
        /// Moves the root of the object to the scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.scene = EngineHost.DontDestroyScene;
        }
    }

    /// <summary>
    /// An object in a scene: a Transform, components, a tag and an active state.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int scene;
        bool activeSelfValue = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        /// <summary>
        /// A RectTransform among the types replaces the Transform, as UI objects have.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.Attach(this);
            this.components.Add(transform);
            scene = EngineHost.CurrentScene;
            EngineHost.objects.Add(this);
            foreach (Type t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeSelf; } set { SetActive(value); } }

        /// <summary>
        /// Activating wakes the components that had not been awoken yet, here and in the children.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelfValue = value;
            if (activeInHierarchy) AwakeTree();
        }

        void AwakeTree()
        {
            foreach (Component c in components.ToArray()) c.WakeUp();
            foreach (Transform child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.AwakeTree();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (activeInHierarchy) c.WakeUp();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        /// <summary>
        /// The first active object with this name.
        /// </summary>
        public static GameObject Find(string name) { return EngineHost.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components.ToArray()) c.Kill();
            transform.SetParentRaw(null);
            destroyed = true;
            EngineHost.objects.Remove(this);
        }
    }

    /// <summary>
    /// Part of a GameObject. Created with new it has no object, as Unity allows.
    /// </summary>
    public class Component : Object
    {
        GameObject owner;
        internal bool awoken;
        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner?.transform; } }
        public override string name { get { return owner?.name; } set { if (owner != null) owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        internal void Attach(GameObject go) { owner = go; }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }

        internal void WakeUp()
        {
            if (awoken || destroyed) return;
            awoken = true;
            EngineHost.Invoke(this, "Awake");
        }

        internal void Kill()
        {
            if (destroyed) return;
            if (awoken) EngineHost.Invoke(this, "OnDestroy");
            destroyed = true;
            EngineHost.coroutines.RemoveAll(co => co.owner == this);
        }
    }

    /// <summary>
    /// A component that can be enabled or disabled.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    /// <summary>
    /// A running coroutine; yielding it waits for its end.
    /// </summary>
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waitFor;
        internal bool done;
        internal int frame;
    }

    public class YieldInstruction { }

    /// <summary>
    /// Base of the game's scripts: messages are found by name, coroutines run each frame.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield now, then once a frame.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            EngineHost.coroutines.Add(co);
            EngineHost.Advance(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, 0);
            Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
            co.methodName = methodName;
            return co;
        }

        /// <summary>
        /// Stops this behaviour's coroutines that were started by that method name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EngineHost.coroutines.Where(c => c.owner == this && c.methodName == methodName).ToList()) EngineHost.Finish(co);
        }
    }
    #endregion

    #region Host
    /// <summary>
    /// The host's side of the engine: scenes and prefabs it registers, the frame it runs, where
    /// output goes. Unity itself does this work from its scene files.
    /// </summary>
    public static class EngineHost
    {
        internal const int DontDestroyScene = -1;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        static int nextHandle = 1;
        internal static int CurrentScene;

        static EngineHost() { System.IO.Directory.CreateDirectory(Application.dataPath); }

        /// <summary>
        /// Where Debug.Log and the browser stand-in write; the host may prefix each line.
        /// </summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>
        /// Registers a scene under its build index (registration order) and its builder.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
            sceneBuilders[name] = build;
        }

        /// <summary>
        /// Registers a prefab; the builder returns an inactive root, so a caller can set it up
        /// before its components wake.
        /// </summary>
        public static void RegisterPrefab(string name, Func<GameObject> build) { prefabs[name] = build; }

        public static GameObject BuildPrefab(string name)
        {
            if (!prefabs.TryGetValue(name, out Func<GameObject> build)) throw new ArgumentException("No prefab named " + name);
            GameObject go = build();
            go.name = name;
            return go;
        }

        /// <summary>
        /// Every live object, active or not, for the host's look-ups.
        /// </summary>
        public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static void LoadScene(string name, bool additive)
        {
            if (!sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the build");
            if (!additive)
            {
                foreach (GameObject go in Live().Where(g => g.transform.parent == null && g.scene != DontDestroyScene)) go.DestroyTree();
                loaded.Clear();
            }
            Scene scene = new Scene(name, sceneNames.IndexOf(name), nextHandle++);
            loaded.Add(scene);
            int previous = CurrentScene;
            CurrentScene = scene.handle;
            try { sceneBuilders[name](); }
            finally { CurrentScene = loaded.Count > 0 ? loaded[0].handle : previous; }
        }

        internal static void UnloadScene(string name)
        {
            Scene scene = loaded.FirstOrDefault(s => s.name == name);
            if (scene.name == null) return;
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && g.scene == scene.handle)) go.DestroyTree();
            loaded.Remove(scene);
        }

        /// <summary>
        /// Runs one frame: Start, FixedUpdate, trigger events, Update, then the coroutines.
        /// </summary>
        public static void Frame()
        {
            Input.NextFrame();
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Call("FixedUpdate");
            Physics.SendTriggers();
            Call("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.frame == Time.frameCount || !co.owner.gameObject.activeInHierarchy) continue;
                object w = co.waitFor;
                if (!(w is Coroutine c && !c.done) && !(w is AsyncOperation op && !op.isDone)) Advance(co);
            }
        }

        static void Call(string message)
        {
            foreach (Behaviour b in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).ToList())
            {
                if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy || !(b is MonoBehaviour)) continue;
                if (!b.started)
                {
                    b.started = true;
                    Invoke(b, "Start");
                }
                if (!b.destroyed && b.enabled) Invoke(b, message);
            }
        }

        /// <summary>
        /// Sends a message to every MonoBehaviour on active objects, as PUN's callbacks go.
        /// </summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (!b.destroyed) Invoke(b, message, args);
        }

        /// <summary>
        /// Calls the named method if the object has one taking these arguments, or none; an
        /// exception is logged and the frame goes on, as in Unity.
        /// </summary>
        public static object Invoke(object target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length) ?? (args.Length > 0 ? FindMethod(target.GetType(), method, 0) : null);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e) { Print(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        /// <summary>
        /// Runs the routine to its next yield; whatever it yields waits at least until the next
        /// frame.
        /// </summary>
        internal static void Advance(Coroutine co)
        {
            co.frame = Time.frameCount;
            try
            {
                if (co.routine.MoveNext()) co.waitFor = co.routine.Current;
                else Finish(co);
            }
            catch (Exception e)
            {
                LogException(e);
                Finish(co);
            }
        }

        internal static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }
    }
    #endregion
}
