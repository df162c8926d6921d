// Stand-in for the Unity engine, not the engine: frame loop, scenes, triggers, raycasts, input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side: it registers scene builders by name and steps frames.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static string sceneToLoad;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // One frame: pending Awakes, pending Starts, FixedUpdate and physics, Update, then destroys
        // and a requested scene load.
        public static void Step()
        {
            Send("Awake", b => !b.awoken, b => b.awoken = true);
            Send("Start", b => b.awoken && !b.started && b.enabled, b => b.started = true);
            Send("FixedUpdate", b => b.started && b.enabled);
            StepPhysics();
            Send("Update", b => b.started && b.enabled);
            toDestroy.ForEach(Kill);
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                objects.ToList().ForEach(Kill);
                touching.Clear();
                string name = sceneToLoad;
                sceneToLoad = null;
                scenes[name]();
            }
        }

        static void Send(string message, Func<MonoBehaviour, bool> when, Action<MonoBehaviour> mark = null)
        {
            foreach (MonoBehaviour b in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (!b.gameObject.activeInHierarchy || !when(b)) continue;
                mark?.Invoke(b);
                Call(b, message);
            }
        }

        // Finds the message by name, public or private, in the class or a base class.
        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                }
                messages[(b.GetType(), message)] = method;
            }
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (GameObject part in g.Tree().ToList())
                {
                    part.destroyed = part.transform.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                    objects.Remove(part);
                }
                g.transform.SetParent(null);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // Rigidbodies move by their velocity; a collider of a rigidbody that comes to overlap an
        // enabled trigger sends OnTriggerEnter(that collider) to the trigger's scripts, once per entry.
        static void StepPhysics()
        {
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                body.position += body.velocity * Time.deltaTime;
            }
            SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            foreach (SphereCollider mine in bodies.SelectMany(b => b.GetComponentsInChildren<SphereCollider>()).Where(c => c.enabled))
            {
                foreach (SphereCollider trigger in colliders.Where(c => c.isTrigger && c != mine && c.Overlaps(mine)))
                {
                    now.Add((mine, trigger));
                    if (touching.Contains((mine, trigger))) continue;
                    foreach (MonoBehaviour b in trigger.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
                    {
                        Call(b, "OnTriggerEnter", mine);
                    }
                }
            }
            touching = now;
        }
    }

    public static class Time
    {
        // One fixed step.
        public static float deltaTime = 0.02f;
    }

    // Input as the host sets it for the frames it steps.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
    }

    public static class Application
    {
        public static event Action quitting;

        // Tells the host to end the run.
        public static void Quit() => quitting?.Invoke();
    }

    public class Camera : Behaviour
    {
        // The first enabled camera of an active object.
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    // The only shape of the stand-in.
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 worldCenter => transform.position + transform.rotation * center;

        internal bool Overlaps(SphereCollider other) => Vector3.Distance(worldCenter, other.worldCenter) < radius + other.radius;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // Hits the nearest enabled non-trigger collider of an active object, passing over one that
        // holds the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 toCenter = c.worldCenter - origin;
                float along = Vector3.Dot(toCenter, d);
                float miss = Vector3.Dot(toCenter, toCenter) - along * along;
                float r2 = c.radius * c.radius;
                if (!c.enabled || c.isTrigger || toCenter.magnitude <= c.radius || along < 0f || miss > r2) continue;
                float distance = along - (float)Math.Sqrt(r2 - miss);
                if (hitInfo.collider == null || distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, point = origin + d * distance, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame every scene object goes and the scene's builder runs again;
        // statics stay.
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
