// Stand-in for the Unity engine, not the engine itself: objects, components and the life cycle the
// game's scripts rely on, with the host's part (Engine.Frame, Engine.BuildScene). It draws,
// simulates and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host: runs frames at a fixed 1/60 s and builds scenes through BuildScene.
    /// </summary>
    public static class Engine
    {
        public static Action<string> BuildScene;
        internal static int frameCount;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static string levelToLoad;
        internal static bool building;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame()
        {
            frameCount++;
            // Fixed at 1/60 s every frame, unlike Unity, where deltaTime is the measured length of
            // the last frame.
            Time.deltaTime = 1f / 60f;
            Time.time = frameCount / 60f;
            var snapshot = components.ToArray();
            foreach (var c in snapshot)
                if (Runs(c) && !c.started)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            foreach (var c in snapshot)
                if (Runs(c) && c.started)
                    Call(c, "Update");
            foreach (var c in snapshot)
                if (c is MonoBehaviour m && Runs(c))
                    m.Resume();

            foreach (var go in doomed.ToArray())
                Kill(go);
            doomed.Clear();
            if (levelToLoad != null)
            {
                string level = levelToLoad;
                levelToLoad = null;
                foreach (var go in objects.ToArray())
                    Kill(go);
                building = true;
                BuildScene(level);
                building = false;
                Wake(null);
            }
        }

        static bool Runs(Component c)
        {
            return !c.destroyed && c.live && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        /// <summary>
        /// Awake, then OnEnable, for every component under root (everywhere when null) that has
        /// just become active in the hierarchy.
        /// </summary>
        internal static void Wake(GameObject root)
        {
            if (building)
                return;
            foreach (var c in components.ToArray())
            {
                if (c.destroyed || c.live || !c.gameObject.activeInHierarchy || (root != null && !Under(c.gameObject, root)))
                    continue;
                if (!c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                c.live = true;
                // OnEnable is called even when a Behaviour's enabled field is false; Unity calls
                // Awake then but holds OnEnable back until the component is enabled.
                Call(c, "OnEnable");
            }
        }

        internal static void Sleep(GameObject root)
        {
            foreach (var c in components.ToArray())
                if (Under(c.gameObject, root))
                    Disable(c);
        }

        /// <summary>
        /// Stops a live component's coroutines and tells it OnDisable.
        /// </summary>
        static void Disable(Component c)
        {
            if (!c.live)
                return;
            c.live = false;
            if (c is MonoBehaviour m)
                m.StopAllCoroutines();
            Call(c, "OnDisable");
        }

        static bool Under(GameObject go, GameObject root)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (ReferenceEquals(t.gameObject, root))
                    return true;
            return false;
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform)
                Kill(child.gameObject);
            go.transform.SetParent(null, true);
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
            {
                Disable(c);
                // Components get OnDisable but never OnDestroy, which Unity calls on each script
                // of a destroyed object.
                c.destroyed = true;
                components.Remove(c);
            }
        }

        /// <summary>
        /// Calls the named method, private ones too, if the component has it.
        /// </summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>
        /// Copies a hierarchy: public fields are copied, and references to objects inside it point
        /// at their copies.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (var field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                        if (!field.IsNotSerialized)
                            field.SetValue(pair.Value, Remap(field.GetValue(from), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = original.transform.position;
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType());
            copy.layer = original.layer;
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in original.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
                return mapped;
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++)
                    result.SetValue(Remap(result.GetValue(i), map), i);
                return result;
            }
            return value;
        }
    }

    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// A destroyed object equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return name;
        }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, and any other Object throws
            // InvalidCastException; Unity also clones from a component and returns the copy's
            // component.
            GameObject copy = Engine.Copy((GameObject)original);
            Engine.Wake(copy);
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Copy((GameObject)original);
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects: a component throws InvalidCastException here, whereas Unity's
            // Destroy can remove a single component.
            Engine.doomed.Add((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject gives an empty array, unlike
            // Unity.
            return Engine.components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        /// <summary>
        /// A Transform type among components, such as RectTransform, becomes the transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transform = (Transform)Attach((Component)Activator.CreateInstance(transformType));
            Engine.objects.Add(this);
            foreach (Type t in components.Where(t => t != transformType))
                Attach((Component)Activator.CreateInstance(t));
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object's and its active descendants' components, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = components.OfType<T>().ToList();
            foreach (Transform child in transform)
                if (child.gameObject.activeSelf)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Engine.Wake(this);
            else if (was && !activeInHierarchy)
                Engine.Sleep(this);
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Matches the whole name only; Unity also accepts a path with slashes such as
            // Parent/Child.
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// Calls the method on every component that has it, private ones included.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component has is ignored silently; Unity logs an error by default
            // when there is no receiver.
            foreach (var c in components.ToArray())
                Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;
        public GameObject gameObject { get; internal set; }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it calls neither OnEnable nor OnDisable, which Unity calls when
        /// a script's enabled flag changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator body;
            public float until;
            public int frame;
            public bool stopped;
        }

        private List<Routine> routines = new List<Routine>();

        /// <summary>
        /// Runs to the first yield at once; the rest resumes after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            routines.Add(r);
            Step(r);
        }

        /// <summary>
        /// Safe inside a running coroutine: that one ends at its next yield.
        /// </summary>
        public void StopAllCoroutines()
        {
            foreach (var r in routines)
                r.stopped = true;
            routines.Clear();
        }

        internal void Resume()
        {
            foreach (var r in routines.ToArray())
                if (!r.stopped && r.frame < Engine.frameCount && Time.time >= r.until - 1e-4f)
                    Step(r);
            routines.RemoveAll(r => r.stopped);
        }

        void Step(Routine r)
        {
            r.frame = Engine.frameCount;
            if (!r.body.MoveNext())
                r.stopped = true;
            else
                r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Transform _parent;
        private List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        /// <summary>
        /// The world position: parents' positions add up; rotation and scale move no child.
        /// </summary>
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = parent;
            if (parent != null)
                parent.children.Add(this);
            // Only the world position is kept; localRotation and localScale stay as they were,
            // whereas Unity also keeps the world rotation and scale.
            if (worldPositionStays)
                position = world;
        }

        /// <summary>
        /// Undoes the world rotation about z.
        /// </summary>
        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            float angle = 0;
            for (Transform t = this; t != null; t = t._parent)
                angle += t.localRotation.eulerAngles.z;
            float rad = -angle * Mathf.Deg2Rad, cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            return new Vector3(direction.x * cos - direction.y * sin, direction.x * sin + direction.y * cos, direction.z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
