// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the game's
// scripts call, and the frame loop (EngineLoop) that the example runs in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Like Unity: a destroyed object tests false and equals null.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Copies the object's GameObject with its children and components under parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Unity names the copy after the original with "(Clone)" added. Here the copy keeps
            // the original's name, which matters to Find by name.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.CopyUnder(parent);
            if (original is GameObject) return copy as T;
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        /// <summary>
        /// Here only a GameObject can be destroyed, and it goes at once. Unity removes a destroyed
        /// component as well and delays any destruction until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (!gameObject) return;
            gameObject.CallOnTree("OnDestroy");
            gameObject.DropFromScene();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Objects with activeSelf false are returned too, unlike Unity's FindObjectsOfType, which
        /// leaves inactive objects out.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.scene.ToList().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            EngineLoop.scene.Add(this);
            Attach(componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in componentTypes.Where(t => t != typeof(RectTransform)))
                Attach((Component)Activator.CreateInstance(type));
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }

        /// <summary>
        /// Only the flag changes. Unity also calls OnEnable or OnDisable and stops the object's
        /// coroutines, and nothing in this scene checks the flag when running Start or coroutines.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        /// <summary>A name, or a path of names such as "Parent/Child".</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject candidate in EngineLoop.scene.ToList())
            {
                Transform t = candidate.transform;
                int i = names.Length - 1;
                while (i >= 0 && t && t.name == names[i]) { t = t.parent; i--; }
                if (i < 0) return candidate;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.scene.Where(g => g.tag == tag).ToArray();
        }

        public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        /// <summary>
        /// Inactive children are included. Unity's GetComponentsInChildren skips them unless asked
        /// to include inactive ones.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            return Tree().SelectMany(g => g.components).OfType<T>().ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (GameObject g in child.gameObject.Tree())
                    yield return g;
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Call(component, "Awake");
            return component;
        }

        internal GameObject CopyUnder(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.components.Clear();
            foreach (Component component in components)
                copy.components.Add(component.CopyFor(copy));
            copy.transform.SetParent(parent);
            foreach (Transform child in transform.children)
                child.gameObject.CopyUnder(copy.transform);
            foreach (Component clone in copy.components)
                EngineLoop.Call(clone, "Awake");
            return copy;
        }

        internal void CallOnTree(string message)
        {
            foreach (GameObject g in Tree())
                foreach (Component component in g.components.ToList())
                    EngineLoop.Call(component, message);
        }

        internal void DropFromScene()
        {
            foreach (GameObject g in Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                EngineLoop.scene.Remove(g);
            }
            if (transform.parent) transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal virtual Component CopyFor(GameObject owner)
        {
            // This is a shallow copy, so a list or other reference held in a field is shared
            // between the original and the clone. Unity's Instantiate gives serialized fields
            // their own copies.
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Transform parent { get; private set; }

        public Vector3 position
        {
            // Only offsets are added. Unity also applies the parents' rotation and scale.
            get { return parent ? parent.position + localPosition : localPosition; }
            set { localPosition = parent ? value - parent.position : value; }
        }

        public void SetParent(Transform newParent)
        {
            if (parent) parent.children.Remove(this);
            parent = newParent;
            if (newParent) newParent.children.Add(this);
        }

        /// <summary>A child by name, or by a path of names.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string childName in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.name == childName);
                if (!found) return null;
            }
            return found;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal override Component CopyFor(GameObject owner)
        {
            Transform clone = (Transform)base.CopyFor(owner);
            clone.children = new List<Transform>();
            clone.parent = null;
            return clone;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public class MonoBehaviour : Component
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            if (coroutine.Resume())
                coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines() { coroutines.Clear(); }

        internal override Component CopyFor(GameObject owner)
        {
            MonoBehaviour clone = (MonoBehaviour)base.CopyFor(owner);
            clone.coroutines = new List<Coroutine>();
            clone.started = false;
            return clone;
        }
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        internal float resumeAt;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        /// <summary>Runs to the next yield; false once the routine is over.</summary>
        internal bool Resume()
        {
            if (!routine.MoveNext()) return false;
            WaitForSecondsRealtime wait = routine.Current as WaitForSecondsRealtime;
            resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
            return true;
        }
    }

    /// <summary>
    /// The stand-in's frame loop, in Unity's place: Start once on each new behaviour, Time.time
    /// moved on by the frame's length, then the coroutines whose wait is over resumed.
    /// </summary>
    public static class EngineLoop
    {
        internal static List<GameObject> scene = new List<GameObject>();

        public static void Step(float deltaTime)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.started || !behaviour) continue;
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                {
                    if (!behaviour || !behaviour.coroutines.Contains(coroutine) || coroutine.resumeAt > Time.time + 1e-4f) continue;
                    if (!coroutine.Resume()) behaviour.coroutines.Remove(coroutine);
                }
            }
        }

        /// <summary>Empties the scene and sets the clock back, for a new scene.</summary>
        public static void Reset()
        {
            scene.Clear();
            Time.time = 0;
        }

        /// <summary>Calls a message such as Start by name, public or private, as Unity does.</summary>
        internal static void Call(Component component, string message)
        {
            for (Type type = component.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) { method.Invoke(component, null); return; }
            }
        }
    }
}
