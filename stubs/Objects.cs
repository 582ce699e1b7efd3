// A plain stand-in for the Unity engine: scene objects, components, behaviours, coroutines, the
// frame loop that drives them (Engine) and scene loading. Not Unity; only what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool unloaded;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
            all.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && !unloaded && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) { activeSelf = value; }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            // Awake waits for the next Engine.Frame here, unlike Unity, which calls it inside
            // AddComponent on an active object.
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                // Inactive children are searched too, unlike Unity's default
                // GetComponentInChildren, which skips inactive objects.
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>Active objects only, as in Unity.</summary>
        public static GameObject Find(string name)
        {
            return all.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 position;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            if (coroutine.Resume())
                Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) { Engine.coroutines.Remove(coroutine); }

        /// <summary>Runs a lifecycle method by name, the most derived one only.</summary>
        internal void Call(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (info == null) continue;
                try { info.Invoke(this, null); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                return;
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        private float resumeAt;

        /// <summary>Runs to the next yield; false once the routine has ended.</summary>
        internal bool Resume()
        {
            if (!routine.MoveNext()) return false;
            // Any yield other than WaitForSeconds waits one frame, unlike Unity, which waits for a
            // yielded IEnumerator or other yield instruction to finish.
            resumeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }

        /// <summary>
        /// A coroutine whose object goes inactive is held and resumes on reactivation, unlike
        /// Unity, which stops it.
        /// </summary>
        internal bool Due => Time.time >= resumeAt && owner.gameObject.activeInHierarchy;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The stand-in's own driver, playing the engine's loop for the example and the tests.
    /// </summary>
    public static class Engine
    {
        internal static List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>The name given to the last SceneManager.LoadScene.</summary>
        public static string LoadedScene { get; internal set; }

        /// <summary>
        /// One frame of the given seconds with these keys pressed: Awake and Start where due,
        /// FixedUpdate (not while timeScale is 0), Update, then the coroutines.
        /// </summary>
        public static void Frame(float seconds = 1f / 60, params KeyCode[] keys)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.pressed = keys;
            Coroutine[] waiting = coroutines.ToArray();

            foreach (MonoBehaviour b in Live().Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (MonoBehaviour b in Live().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            if (Time.timeScale != 0)
                foreach (MonoBehaviour b in Live().Where(b => b.enabled)) b.Call("FixedUpdate");
            foreach (MonoBehaviour b in Live().Where(b => b.enabled)) b.Call("Update");
            foreach (Coroutine c in waiting.Where(c => coroutines.Contains(c) && c.Due))
            {
                if (!c.Resume()) coroutines.Remove(c);
            }
            Input.pressed = new KeyCode[0];
        }

        private static IEnumerable<MonoBehaviour> Live()
        {
            return GameObject.all.ToArray().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Records the scene's name and unloads the objects of the current one.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadedScene = sceneName;
            // Objects unload at once, unlike Unity, which completes LoadScene on the next frame.
            GameObject.all.ForEach(go => go.unloaded = true);
            GameObject.all.Clear();
            Engine.coroutines.Clear();
        }
    }
}
