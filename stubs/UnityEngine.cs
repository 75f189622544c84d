// A plain stand-in for the Unity engine, not the product: only the members the scripts call,
// plus the host's part (scene builders, frames, input, messages). It renders and simulates nothing else.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Removes a GameObject at once and ignores a component, unlike Unity, which destroys at
        /// the end of the frame and can destroy a single component.
        /// </summary>
        public static void Destroy(Object obj) { GameObject.live.Remove(obj as GameObject); }

        /// <summary>
        /// Throws when given a component, unlike Unity, which then keeps the component's
        /// GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal bool kept;
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            live.Add(this);
        }

        /** As Unity's serializer does, no public List or array field is left null */
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null) continue;
                if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(type));
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return default;
        }

        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag with no object gives an empty array here, unlike Unity, which throws for a tag
            // not defined in the project.
            return live.Where(g => g.activeSelf && g.tag == tag).ToArray();
        }

        /** Host: delivers a message to this object's behaviours by name, private methods included */
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<(IEnumerator routine, double resume_at)> coroutines = new List<(IEnumerator, double)>();

        /** Runs the routine to its first yield now, then a step a frame */
        public void StartCoroutine(IEnumerator routine)
        {
            coroutines.Add((routine, 0));
            StepCoroutines(coroutines.Count - 1);
        }

        internal void StepCoroutines(int from = 0)
        {
            for (int i = from; i < coroutines.Count; i++)
            {
                (IEnumerator routine, double resume_at) = coroutines[i];
                if (Host.time < resume_at) continue;
                if (!routine.MoveNext()) coroutines.RemoveAt(i--);
                else coroutines[i] = (routine, Host.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0));
            }
        }

        internal void Call(string method, object value = null)
        {
            MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            found?.Invoke(this, found.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    /** The host's part: Unity's player loop around the scripts */
    public static class Host
    {
        public const float step = 0.02f;
        internal static double time;
        public static bool running = true;
        internal static bool in_frame;
        internal static int? pending_scene;

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return GameObject.live.ToList().Where(g => g.activeSelf && GameObject.live.Contains(g))
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        /** Awake, then Start, for each behaviour of an active object that has not had them */
        internal static void Wake()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken && !b.started && b.enabled))
            {
                b.started = true;
                b.Call("Start");
            }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled)) b.Call(method);
        }

        /** Runs one frame; false once the application has quit */
        public static bool Frame()
        {
            if (!running) return false;
            time += step;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<KeyCode>();
            in_frame = true;
            Wake();
            Each("FixedUpdate");
            foreach (GameObject g in GameObject.live.Where(g => g.activeSelf).ToList())
            {
                Rigidbody body = g.GetComponent<Rigidbody>();
                if (body != null) g.transform.position += body.velocity * step;
                NavMeshAgent agent = g.GetComponent<NavMeshAgent>();
                if (agent != null && agent.enabled) agent.Move(step);
            }
            Each("Update");
            foreach (MonoBehaviour b in Behaviours()) b.StepCoroutines();
            Each("LateUpdate");
            in_frame = false;
            Input.down.Clear();
            if (pending_scene is int index) SceneManager.LoadScene(index);
            return running;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return $"({x}, {y}, {z})"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        /// <summary>
        /// Pure yellow here; Unity's yellow is RGBA(1, 0.92, 0.016, 1).
        /// </summary>
        public static Color yellow => new Color { r = 1, g = 1, a = 1 };
        public override string ToString() { return $"RGBA({r}, {g}, {b}, {a})"; }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            // Prints the sphere instead of drawing it in the Scene view.
            Console.WriteLine($"DrawWireSphere {center} {radius} {color}");
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static float GetAxis(string axisName) { return axes.GetValueOrDefault(axisName); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /** Host: holds an axis (Horizontal, Vertical) at a value */
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /** Host: presses a key; GetKeyDown sees it in the next frame only */
        public static void Press(KeyCode key) { pressed.Add(key); }
    }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateTempSubdirectory("alehouse").FullName;

        public static void Quit() { Host.running = false; }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public class Camera : Behaviour { }

    public class Animator : Behaviour { }

    public class Material : Object { }

    public class MeshRenderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
    }

    public class Collider : Component { }

    public class Collision
    {
        public Collider collider;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /** Host: the builder of each build index, which makes and wires that scene's objects as its scene file would */
        public static Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int active;

        public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

        /** Drops what DontDestroyOnLoad did not keep and builds the scene; asked during a frame, it happens when the frame ends */
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.pending_scene = Host.in_frame ? sceneBuildIndex : null;
            if (Host.in_frame) return;
            GameObject.live.RemoveAll(g => !g.kept);
            active = sceneBuildIndex;
            builders[sceneBuildIndex]();
            Host.Wake();
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed, stoppingDistance;
        Vector3 destination;
        public float remainingDistance => (destination - transform.position).magnitude;

        public void SetDestination(Vector3 target) { destination = target; }

        /** Straight toward the destination at its speed */
        internal void Move(float seconds)
        {
            float left = remainingDistance;
            transform.position = left <= speed * seconds ? destination
                : transform.position + (destination - transform.position) * (speed * seconds / left);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour { }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Behaviour
    {
        public string text;

        public void SetText(string sourceText) { text = sourceText; }
    }
}
