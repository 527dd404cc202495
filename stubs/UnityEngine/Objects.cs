// Stand-in for the Unity engine (not the engine itself): scene objects, their components and the
// messages that the engine sends to behaviours, holding only the members that src/, the start and
// the tests call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Transform
    {
        public Vector3 position;

        public void Translate(Vector3 translation)
        {
            position = new Vector3(position.x + translation.x, position.y + translation.y, position.z + translation.z);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
    }

    /// <summary>
    /// A box of the given size centred on its object's position.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size;
    }

    public class MonoBehaviour : Component
    {
        bool started;
        readonly List<Repeat> repeats = new List<Repeat>();

        class Repeat
        {
            public string methodName;
            public float next;
            public float rate;
        }

        /// <summary>
        /// Copies the original, with its collider, into the scene as "name(Clone)".
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.AddComponent<Collider2D>().size = original.GetComponent<Collider2D>().size;
            Engine.objects.Add(copy);
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            Engine.objects.Remove(obj);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeats.Add(new Repeat { methodName = methodName, next = Engine.time + time, rate = repeatRate });
        }

        // Start once before the first Update, then Update, then each invoke that is due.
        internal void Frame()
        {
            if (!started)
            {
                started = true;
                Send("Start");
            }
            Send("Update");
            foreach (Repeat repeat in repeats.Where(r => r.next <= Engine.time).ToList())
            {
                repeat.next += repeat.rate;
                Send(repeat.methodName);
            }
        }

        // The engine finds its messages by name, private ones included.
        internal void Send(string message, params object[] arguments)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, arguments);
        }
    }
}
