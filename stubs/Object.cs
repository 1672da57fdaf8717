// A plain stand-in for the Unity engine: objects, components, transforms and the frame loop,
// only as far as src/ and example/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);
            copy.name = original.name + "(Clone)";
            foreach (Component component in copies.Values.OfType<Component>())
            {
                // References that lead inside the copied tree point at the copies.
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields that hold an Object directly are redirected to copies, while
                        // Unity also remaps references inside serialized arrays and lists.
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object target))
                        {
                            field.SetValue(component, target);
                        }
                    }
                }
            }
            Engine.Awake(copy.GetComponentsInChildren<MonoBehaviour>());
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component component in original.components.Skip(1))
            {
                // MemberwiseClone copies every field, private unserialized ones too, and shares
                // reference values such as lists, while Unity copies only serialized fields.
                Component clone = component.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour script)
                {
                    script.awoken = script.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        // Takes effect at the end of the frame, children with it.
        public static void Destroy(GameObject obj) => Engine.toDestroy.Add(obj);

        public static void DontDestroyOnLoad(GameObject obj) => obj.transform.Root().gameObject.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, prefab;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        internal bool live => !destroyed && !prefab;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake is not called here; it waits for Engine.Load or Instantiate. Unity calls Awake
            // at once on an active object, and RequireComponent attributes are not acted on here.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.Cast<Transform>().SelectMany(child => child.gameObject.GetComponentsInChildren<T>())).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);

        /// <summary>
        /// Matches whole names only, whereas Unity also reads a name containing / as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A message that no script receives is silently ignored in this stub, where Unity's
        /// SendMessage by default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public override string ToString() => gameObject.name + "." + GetType().Name;

        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        // Keeps the world pose.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Attach(newParent);
            position = worldPosition;
            rotation = worldRotation;
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        internal Transform Root() => parent == null ? this : parent.Root();
    }

    /// <summary>The engine's part that Unity keeps inside: the scene, the frame loop and messages.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> toDestroy = new List<GameObject>();
        internal static string sceneToLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Live() => objects.Where(o => o.live).ToList();

        static IEnumerable<MonoBehaviour> Scripts() =>
            Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Destroys every object, kept ones too, and sets the engine's state back.</summary>
        public static void Reset()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.SelectMany(o => o.components).ToList().ForEach(c => c.destroyed = true);
            objects.Clear();
            toDestroy.Clear();
            sceneToLoad = null;
            quit = false;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            Display.displays = new[] { new Display { active = true }, new Display() };
        }

        /// <summary>Marks an object the example built as a prefab: its scripts never run.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>())
            {
                t.gameObject.prefab = true;
            }
            return root;
        }

        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("error: no scene " + name);
                return;
            }
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
            {
                DestroyNow(root);
            }
            scene = name;
            Console.WriteLine("scene " + name);
            build();
            Awake(Scripts());
            DestroyPending();
        }

        internal static void Awake(IEnumerable<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour script in scripts.Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
        }

        public static void Frame()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.enabled && s.started))
            {
                Call(script, "Update");
            }
            // Physics steps once after Update, whereas Unity runs FixedUpdate and physics before
            // Update in a frame.
            Physics.Step();
            DestroyPending();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        /// <summary>Runs frames for that many seconds of game time, or until the program quits.</summary>
        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / Time.deltaTime); frame > 0 && !quit; frame--)
            {
                Frame();
            }
        }

        static void DestroyPending()
        {
            toDestroy.ForEach(DestroyNow);
            toDestroy.Clear();
        }

        static void DestroyNow(GameObject obj)
        {
            foreach (Transform t in obj.GetComponentsInChildren<Transform>())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
            }
            obj.transform.Attach(null);
            objects.RemoveAll(o => o.destroyed);
        }

        /// <summary>Sends a lifecycle or message method, found by name on the class and its bases, private too.</summary>
        internal static void Call(Component target, string methodName, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(Object); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                methods[(type, methodName)] = method;
            }
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here, so Engine.Run's frame count is exact; Unity measures the real frame
        /// time.
        /// </summary>
        public static float deltaTime => 0.02f;
    }
}
