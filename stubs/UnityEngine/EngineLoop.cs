// Stand-in for the Unity engine: the player loop. The example and the tests drive it: register
// scenes in build order, load one, run frames, press keys, clear everything between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Call
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal float rate;
        }

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static int building;
        internal static int frame;
        internal static float time;
        internal static float realtime;
        internal static float deltaTime;
        internal static int sceneIndex = -1;
        internal static int? pendingScene;

        public static bool quit;
        public static readonly List<string> errors = new List<string>();

        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        public static void LoadScene(string name) => Load(SceneIndex(name));

        static void Load(int index)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent is null && !g.kept).ToList())
            {
                DestroyNow(go);
            }
            sceneIndex = index;
            building++;
            int first = objects.Count;
            scenes[index].build();
            building--;
            Wake(objects.Skip(first).ToList());
        }

        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>
        /// Unity's GameObject.Find returns only active objects, but this stub also returns an
        /// inactive match when no active object has the name.
        /// </summary>
        public static GameObject Find(string name) => objects.Where(g => g.name == name && !g.transform.root.gameObject.asset).OrderBy(g => !g.activeInHierarchy).FirstOrDefault();

        public static void Press(KeyCode key) => nextKeys.Add(key);

        public static void Run(float seconds, float step = 0.1f)
        {
            for (float t = 0f; t < seconds - 1e-4f && !quit; t += step)
            {
                Frame(step);
            }
        }

        public static void Frame(float seconds)
        {
            frame++;
            realtime += seconds;
            deltaTime = seconds * Time.timeScale;
            time += deltaTime;
            keys = nextKeys;
            nextKeys = new HashSet<KeyCode>();
            List<MonoBehaviour> live = Live<MonoBehaviour>();
            foreach (MonoBehaviour mb in live.Where(m => !m.started))
            {
                if (!Running(mb)) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            Triggers();
            foreach (MonoBehaviour mb in live.Where(m => m.started))
            {
                if (Running(mb)) Send(mb, "Update");
            }
            foreach (Call call in invokes.Where(c => c.due <= time).OrderBy(c => c.due).ToList())
            {
                while (invokes.Contains(call) && call.due <= time)
                {
                    if (call.rate <= 0f || call.owner == null) invokes.Remove(call);
                    else call.due += call.rate;
                    if (call.owner) Send(call.owner, call.method);
                }
            }
            foreach (Animator animator in Live<Animator>())
            {
                animator.Tick();
            }
            foreach (Coroutine c in routines.ToList())
            {
                if (c.owner == null) routines.Remove(c);
                else if (routines.Contains(c) && c.Ready()) c.Step();
            }
            foreach (NavMeshAgent agent in Live<NavMeshAgent>())
            {
                agent.Move(deltaTime);
            }
            foreach (Rigidbody body in Live<Rigidbody>())
            {
                // Only velocity is applied here, so a body never falls or collides, unlike a Unity
                // Rigidbody, which adds gravity and a collision response.
                body.transform.position += body.velocity * deltaTime;
            }
            List<(Object target, float due)> dueNow = destroys.Where(d => d.due <= time).ToList();
            destroys.RemoveAll(d => d.due <= time);
            foreach ((Object target, float due) in dueNow)
            {
                if (target) DestroyNow(target);
            }
            if (pendingScene.HasValue)
            {
                int index = pendingScene.Value;
                pendingScene = null;
                Load(index);
            }
        }

        static bool Running(MonoBehaviour mb) => mb && mb.enabled && mb.gameObject.activeInHierarchy;

        static List<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToList();

        static void Triggers()
        {
            List<Collider> colliders = Live<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Overlap is tested as two spheres, comparing centre distance with the summed
                    // radius whatever the collider's shape, and no Rigidbody is needed. Unity
                    // needs a Rigidbody on one of the two objects, and it also sends
                    // OnTriggerStay, which this stub never sends.
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        now.Add(a.id < b.id ? (a, b) : (b, a));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Except(touching))
            {
                Tell(a, b, "OnTriggerEnter");
            }
            foreach ((Collider a, Collider b) in touching.Except(now).Where(p => p.Item1 && p.Item2))
            {
                Tell(a, b, "OnTriggerExit");
            }
            touching = now;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>()) Send(mb, message, b);
            foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>()) Send(mb, message, a);
        }

        internal static void Wake(IEnumerable<GameObject> tree)
        {
            foreach (GameObject g in tree.ToList())
            {
                if (!g.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Wake(mb);
                }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb) Send(mb, "OnEnable");
        }

        static MethodInfo Method(Type type, string name, int count)
        {
            if (methods.TryGetValue((type, name, count), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length >= count)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            }
            return methods[(type, name, count)] = found;
        }

        static object Argument(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString(), true);
            return Convert.ChangeType(value, type);
        }

        // Sends a message by reflection: the most derived declaration wins, private ones included;
        // parameters beyond the given arguments take their defaults.
        internal static bool Send(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo method = Method(target.GetType(), name, args.Length);
            if (method == null && args.Length == 1) method = Method(target.GetType(), name, 0);
            if (method == null) return false;
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            try
            {
                for (int i = 0; i < values.Length; i++)
                {
                    Type type = parameters[i].ParameterType;
                    values[i] = i < args.Length ? Argument(args[i], type)
                        : parameters[i].HasDefaultValue ? parameters[i].DefaultValue
                        : type.IsValueType ? Activator.CreateInstance(type) : null;
                }
                method.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + target.GetType().Name + "." + name
                    + "\n" + e.InnerException.StackTrace);
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in " + target.GetType().Name + "." + name);
            }
            return true;
        }

        internal static void Destroy(Object obj, float delay) => destroys.Add((obj, time + delay));

        /// <summary>
        /// Neither path sends OnDestroy, which Unity sends to each destroyed behaviour; only
        /// OnDisable reaches behaviours that are enabled and active.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            if (go.activeInHierarchy) go.SetActive(false);
            foreach (GameObject g in go.Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(x => x.destroyed = true);
                objects.Remove(g);
            }
            go.transform.SetParent(null, false);
        }

        public static void Clear()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent is null).ToList())
            {
                go.kept = false;
                DestroyNow(go);
            }
            objects.Clear();
            scenes.Clear();
            invokes.Clear();
            routines.Clear();
            destroys.Clear();
            touching.Clear();
            errors.Clear();
            PlayerPrefs.prefs.Clear();
            keys.Clear();
            nextKeys.Clear();
            pendingScene = null;
            sceneIndex = -1;
            quit = false;
            time = realtime = deltaTime = 0f;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            RenderSettings.fog = false;
        }
    }
}
