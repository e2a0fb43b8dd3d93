// A plain stand-in for the Unity engine, there only to run the scripts of src/: scene objects,
// components, messages and the host's frames. Nothing is drawn and no physics is integrated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Puts into the scene a copy of the object with copies of its components.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in original.components)
            {
                c.CopyTo(copy);
            }
            return copy;
        }

        // Takes the object out of the scene at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            Host.doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        // A prefab stays out of the scene until it is copied.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (!prefab)
            {
                Host.objects.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Host.objects.Find(o => o.name == name);

        // Calls the named method, private ones too, on each behaviour that has it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>())
            {
                Host.Call(b, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void CopyTo(GameObject go)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = go;
            go.components.Add(c);
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;

        public Quaternion rotation
        {
            get => new Quaternion { eulerAngles = eulerAngles };
            set => eulerAngles = value.eulerAngles;
        }

        // Moves along the object's own axes, turned by its z angle.
        public void Translate(float x, float y, float z)
        {
            float a = eulerAngles.z * Mathf.PI / 180;
            position = new Vector3(position.x + x * MathF.Cos(a) - y * MathF.Sin(a),
                position.y + x * MathF.Sin(a) + y * MathF.Cos(a), position.z + z);
        }
    }

    // The host's part: the live objects, the frames, contacts and scene loads.
    public static class Host
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int frame;
        public static bool quit;
        internal static int active;
        internal static int load = -1;
        internal static List<GameObject> doomed = new List<GameObject>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        // Start for new behaviours, FixedUpdate while time runs, Update, then what the frame asked.
        public static void Frame()
        {
            frame++;
            foreach (var b in Behaviours())
            {
                if (started.Add(b))
                {
                    Call(b, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                foreach (var b in Behaviours())
                {
                    Call(b, "FixedUpdate");
                }
            }
            foreach (var b in Behaviours())
            {
                Call(b, "Update");
            }
            EndFrame();
        }

        // Trigger messages where either collider is a trigger, else collision messages; the
        // contact's step ends like a frame.
        public static void Contact(GameObject a, GameObject b, bool enter)
        {
            var ca = a.GetComponent<Collider2D>();
            var cb = b.GetComponent<Collider2D>();
            if (ca == null || cb == null)
            {
                return;
            }
            string phase = enter ? "Enter2D" : "Exit2D";
            if (ca.isTrigger || cb.isTrigger)
            {
                a.SendMessage("OnTrigger" + phase, cb);
                b.SendMessage("OnTrigger" + phase, ca);
            }
            else
            {
                a.SendMessage("OnCollision" + phase, new Collision2D { gameObject = b });
                b.SendMessage("OnCollision" + phase, new Collision2D { gameObject = a });
            }
            EndFrame();
        }

        // Destroys every scene object and builds scene i anew.
        public static void Load(int i)
        {
            Remove(objects.ToArray());
            active = i;
            scenes[i]();
        }

        static void EndFrame()
        {
            Remove(doomed.ToArray());
            doomed.Clear();
            if (load >= 0)
            {
                int i = load;
                load = -1;
                Load(i);
            }
        }

        static void Remove(GameObject[] gone)
        {
            foreach (var go in gone)
            {
                if (objects.Remove(go))
                {
                    go.SendMessage("OnDestroy");
                }
            }
        }

        internal static void Call(MonoBehaviour b, string methodName, object value = null)
        {
            var m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        static MonoBehaviour[] Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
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
        // The scene is built anew at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Host.load = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.active };
    }
}
