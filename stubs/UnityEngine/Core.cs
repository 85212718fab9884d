// A plain stand-in for the Unity engine: objects, components, transforms and the frame loop that
// the console host runs in the engine's place. Only what the game's scripts call; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null reference counts as false here; in Unity a destroyed object also tests
        /// false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        public static T FindObjectOfType<T>() where T : Component => Engine.Active<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Console.Error.WriteLine(message);
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes; Unity would also send OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame here, while Unity calls it inside AddComponent
            // on an active object.
            T c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// An undefined tag just finds nothing here, where Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    /// <summary>
    /// World position and angles are the parent's plus the local ones.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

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

        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            // The parent's position is added without its rotation or scale, unlike Unity.
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Vector3 eulerAngles
        {
            get => parent ? parent.eulerAngles + localEulerAngles : localEulerAngles;
            set => localEulerAngles = parent ? value - parent.eulerAngles : value;
        }

        public Vector3 forward
        {
            get
            {
                Vector3 a = eulerAngles * (MathF.PI / 180f);
                return new Vector3(MathF.Sin(a.y) * MathF.Cos(a.x), -MathF.Sin(a.x), MathF.Cos(a.y) * MathF.Cos(a.x));
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float flat = MathF.Sqrt(d.x * d.x + d.z * d.z);
            eulerAngles = new Vector3(-MathF.Atan2(d.y, flat), MathF.Atan2(d.x, d.z), 0f) * (180f / MathF.PI);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    /// <summary>
    /// Not Unity's: the frame loop and scene loading that the host calls in the engine's place.
    /// </summary>
    public static class Engine
    {
        /// <summary>Builds the named scene's objects; the host sets it.</summary>
        public static Action<string> buildScene;
        public static bool quit;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<T> Active<T>() where T : Component =>
            GameObject.all.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().ToList());

        /// <summary>Calls Unity's message, such as a private Update, when the component has it.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Runs one frame of 1/60 s and returns true when a scene asked for by LoadScene was built at
        /// its end.
        /// </summary>
        public static bool Frame()
        {
            foreach (var b in Active<MonoBehaviour>().Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var b in Active<MonoBehaviour>().Where(b => b.enabled && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Active<MonoBehaviour>().Where(b => b.enabled && b.started && b.gameObject.activeInHierarchy))
                Send(b, "Update");
            foreach (var agent in Active<AI.NavMeshAgent>())
                agent.Step();
            Physics.Contacts();
            Input.EndFrame();

            string scene = SceneManager.pending;
            if (scene == null) return false;
            SceneManager.pending = null;
            GameObject.all.Clear();
            buildScene(scene);
            return true;
        }
    }
}
