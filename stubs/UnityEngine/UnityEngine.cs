// A plain stand-in for the Unity engine, which can't be had here: only the members that src/ calls,
// and Engine, the engine's part that runs them, for the host that plays the engine.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public enum KeyCode { A, D, S, W }

    public class SerializeField : Attribute { }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class GameObject
    {
        public string name, tag;
        public Transform transform = new Transform();
        public readonly List<Component> components = new List<Component>();
        private readonly bool asset;

        // An asset, such as a prefab, is no object of the scene, and its components do not wake.
        public GameObject(string name, bool asset = false)
        {
            this.name = name;
            this.asset = asset;
            if (!asset)
            {
                Engine.Scene.Add(this);
            }
        }

        /// <summary>
        /// A tag that no object carries gives null, as in Unity; Unity also throws for a tag not
        /// defined in the project, which this stub never does.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Scene.FirstOrDefault(o => o.tag == tag);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (!asset)
            {
                Engine.Call(component, "Awake");
            }
            return component;
        }
    }

    public class Component
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy's tag is left null here, whereas a Unity clone keeps the original's tag;
            // the components are copied field by field, so any reference-type field is shared with
            // the original.
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components)
            {
                copy.Add((Component)component.MemberwiseClone());
            }
            return copy;
        }

        // There is only one scene here, so nothing is unloaded.
        public static void DontDestroyOnLoad(GameObject target) { }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class SpriteRenderer : Component { }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.Keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // The scene, the keys held down, and the frames that run them.
    public static class Engine
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        public static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        private static readonly List<(IEnumerator routine, float at)> coroutines = new List<(IEnumerator, float)>();
        private static float time;

        // Moves the bodies, starts new components, updates all, then resumes the coroutines that are due.
        public static void Frame(float deltaTime = 0.02f)
        {
            time += deltaTime;
            // Velocity alone moves a body here, with no gravity or collisions, whereas a Unity
            // Rigidbody2D falls under gravity by default.
            foreach (var body in Scene.SelectMany(o => o.components).OfType<Rigidbody2D>())
            {
                var position = body.transform.position;
                body.transform.position = new Vector3(position.x + body.velocity.x * deltaTime,
                    position.y + body.velocity.y * deltaTime, position.z);
            }
            foreach (var component in Scene.SelectMany(o => o.components).ToList())
            {
                if (!component.started)
                {
                    component.started = true;
                    Call(component, "Start");
                }
                Call(component, "Update");
            }
            foreach (var coroutine in coroutines.Where(c => c.at <= time + 1e-4f).ToList())
            {
                coroutines.Remove(coroutine);
                Resume(coroutine.routine);
            }
        }

        public static void Clear()
        {
            Scene.Clear();
            Keys.Clear();
            coroutines.Clear();
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Call(Component component, string method)
        {
            try
            {
                component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
