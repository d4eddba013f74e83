// Stand-in for the Unity engine: time, input, prefs, application, scenes, log, render settings,
// physics and the agent, plainly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime => EngineLoop.deltaTime;
        public static float time => EngineLoop.time;
        public static float realtimeSinceStartup => EngineLoop.realtime;
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Escape, Space, Return
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineLoop.keys.Contains(key);

        /// <summary>
        /// An unknown name gives false in this stub, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key);
    }

    /// <summary>
    /// Only ints are kept, and only in memory for one run, unlike Unity, which saves PlayerPrefs to
    /// disk.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => prefs[key] = value;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineLoop.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("Log: " + message);

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
            EngineLoop.errors.Add(message.ToString());
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    /// <summary>
    /// Every collider here is a sphere with a radius; in Unity the base Collider has no radius.
    /// </summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = -1)
        {
            hitInfo = default;
            Vector3 d = end - start;
            float best = float.MaxValue;
            foreach (Collider c in EngineLoop.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => !c.isTrigger))
            {
                Vector3 m = start - c.transform.position;
                float outside = m.sqrMagnitude - c.radius * c.radius;
                float b = Vector3.Dot(m, d);
                float disc = b * b - d.sqrMagnitude * outside;
                if (outside <= 0f || disc < 0f || d.sqrMagnitude == 0f) continue;
                float t = (-b - (float)Math.Sqrt(disc)) / d.sqrMagnitude;
                if (t >= 0f && t <= 1f && t < best)
                {
                    best = t;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider is object;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public Vector3 velocity;

        /// <summary>
        /// The force goes straight into velocity, unlike Unity, where the default mode scales it by
        /// mass and the physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            if (away.magnitude <= explosionRadius) AddForce(away.normalized * explosionForce * (1f - away.magnitude / explosionRadius));
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // Walks straight toward the destination: there is no navigation mesh.
        internal void Move(float deltaTime)
        {
            if (!enabled || isStopped || !destination.HasValue) return;
            Vector3 toGo = destination.Value - transform.position;
            float step = Math.Min(speed * deltaTime, Math.Max(0f, toGo.magnitude - stoppingDistance));
            transform.position += toGo.normalized * step;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => LoadScene(EngineLoop.SceneIndex(sceneName));

        public static void LoadScene(int sceneBuildIndex) => EngineLoop.pendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { name = EngineLoop.SceneName(EngineLoop.sceneIndex), buildIndex = EngineLoop.sceneIndex };
    }
}

namespace UnityEngine.Rendering
{
    // Only named by a using in the game: a namespace with no type in it is not seen from another assembly.
    static class Namespace { }
}
