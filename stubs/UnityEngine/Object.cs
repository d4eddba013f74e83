// Stand-in for the Unity engine: objects, components and behaviours, plainly, so that the game's
// scripts run outside the engine. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int counter;
        internal readonly int id = ++counter;
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool IsDead => destroyed;

        static bool IsNull(Object o) => o is null || o.IsDead;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);

        public override int GetHashCode() => id;

        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Serializer.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Serializer.Clone(original, null, (position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Serializer.Clone(original, parent, (position, rotation));

        public static void Destroy(Object obj, float t = 0f) => EngineLoop.Destroy(obj, t);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            go.transform.root.gameObject.kept = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true;
        internal bool asset;
        internal bool kept;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool active => self;
        public bool activeInHierarchy => self && !asset && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            if (self == value || EngineLoop.building > 0)
            {
                self = value;
                return;
            }
            List<GameObject> wasActive = Tree().Where(g => g.activeInHierarchy).ToList();
            self = value;
            if (value)
            {
                EngineLoop.Wake(Tree());
            }
            else
            {
                foreach (GameObject g in wasActive)
                {
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        EngineLoop.routines.RemoveAll(r => r.owner == mb);
                        if (mb.enabled) EngineLoop.Send(mb, "OnDisable");
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.type) is null) AddComponent(req.type);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Serializer.Fill(c);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && EngineLoop.building == 0)
            {
                EngineLoop.Wake(mb);
            }
            return c;
        }

        Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is object; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                {
                    received |= EngineLoop.Send(mb, methodName, value == null ? new object[0] : new[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        internal override bool IsDead => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && EngineLoop.building == 0)
                {
                    if (value) EngineLoop.Wake(mb);
                    else EngineLoop.Send(mb, "OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.Call { owner = this, method = methodName, due = Time.time + time, rate = -1f });

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invokes.Add(new EngineLoop.Call { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(c => c.owner == this && c.method == methodName);

        /// <summary>
        /// The first step runs even when the object is inactive, unlike Unity, which logs an error
        /// and does not start the coroutine.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            EngineLoop.routines.Add(c);
            c.Step();
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // No Awake or OnEnable is sent to the new instance, while Unity sends both when it
            // creates a ScriptableObject.
            T so = new T { name = typeof(T).Name };
            Serializer.Fill(so);
            return so;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal object wait;
        internal bool done;

        /// <summary>
        /// Any yielded value other than WaitForSeconds or WaitUntil resumes on the next frame.
        /// Unity instead waits for a yielded Coroutine to finish.
        /// </summary>
        internal bool Ready() => wait switch
        {
            WaitForSeconds w => Time.time >= w.until,
            WaitUntil u => u.predicate(),
            _ => EngineLoop.frame > frame
        };

        internal void Step()
        {
            frame = EngineLoop.frame;
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + owner.GetType().Name);
                done = true;
            }
            wait = done ? null : routine.Current;
            if (wait is WaitForSeconds w) w.until = Time.time + w.seconds;
            if (done) EngineLoop.routines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        internal float until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextArea : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class Header : Attribute { public Header(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenu : Attribute { public string menuName; }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
