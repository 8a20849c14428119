// Stand-in for the Unity engine: only the members this project calls, with Unity's meanings, and
// PlayerLoop in place of Unity's player loop. It is not Unity and renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => !(o is null) && o.alive;

        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => base.Equals(o);

        public override int GetHashCode() => base.GetHashCode();

        public static T[] FindObjectsOfType<T>() => PlayerLoop.objects.Where(o => o.activeSelf)
            .SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly List<Routine> coroutines = new List<Routine>();

        internal bool started;

        public void StartCoroutine(string methodName, object value = null)
        {
            var method = GetType().GetMethod(methodName, Flags);
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            var routine = new Routine { name = methodName, body = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) };
            coroutines.Add(routine);
            Step(routine);
        }

        public void StopCoroutine(string methodName) => coroutines.RemoveAll(c => c.name == methodName);

        internal void Call(string methodName) => GetType().GetMethod(methodName, Flags, Type.EmptyTypes)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal void Tick()
        {
            foreach (var routine in coroutines.Where(c => c.resume <= Time.time).ToList())
            {
                if (coroutines.Contains(routine))
                {
                    Step(routine);
                }
            }
        }

        private void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                coroutines.Remove(routine);
                return;
            }

            // Any yield other than WaitForSeconds, null included, sets resume to the current time,
            // so Tick steps it again later in the same frame; Unity resumes a yield return null on
            // the next frame.
            routine.resume = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        private class Routine
        {
            public string name;
            public IEnumerator body;
            public float resume;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public string tag { get; set; }

        public Transform transform { get; }

        /// <summary>
        /// This is the only activity flag; there is no activeInHierarchy, so a child of an inactive
        /// object still updates and is found, unlike in Unity.
        /// </summary>
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// This only flips the flag; unlike Unity, it calls no OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// Awake runs here even on an inactive object, whereas Unity postpones Awake until the
        /// object becomes active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Call("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Any tag string is accepted; Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            PlayerLoop.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    /// <summary>
    /// A child's position is its parent's position plus its local position: no rotation or scale.
    /// </summary>
    public class Transform : Component
    {
        private Transform parentTransform;

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var keep = position;
                parentTransform = value;
                position = keep;
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 down => new Vector3(0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public override string ToString() => $"({x:0.0}, {y:0.0})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>
        /// The maximum is never returned here, while Unity's float Range can return it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// No sound device here: it only records what plays.
    /// </summary>
    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip { get; set; }

        /// <summary>
        /// This stays true until Stop; in Unity it turns false once the clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            isPlaying = true;
            played.Add(clip);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads the Resources folder beside the program: null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null)
            {
                return null;
            }

            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : new AudioClip();
            asset.name = path;
            return asset as T;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// The stand-in's own, in place of Unity's player loop: frames at a fixed frame time.
    /// </summary>
    public static class PlayerLoop
    {
        private const float frameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();

        private static int frame;

        /// <summary>
        /// Ends the current scene: every object is destroyed, as a scene change does.
        /// </summary>
        public static void EndScene()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
        }

        /// <summary>
        /// Runs frames for the given seconds: new behaviours' Start, then Update, then due coroutines.
        /// </summary>
        public static void Run(float seconds)
        {
            // Only Start, Update and coroutines run here; LateUpdate, FixedUpdate and OnEnable are
            // never called.
            for (var end = frame + (int)Math.Round(seconds / frameTime); frame < end;)
            {
                Time.time = ++frame * frameTime;
                Time.deltaTime = frameTime;
                var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
                foreach (var b in behaviours.Where(b => !b.started))
                {
                    b.started = true;
                    b.Call("Start");
                }

                foreach (var b in behaviours.Where(b => b.gameObject.activeSelf))
                {
                    b.Call("Update");
                }

                foreach (var b in behaviours.Where(b => b.gameObject.activeSelf))
                {
                    b.Tick();
                }
            }
        }
    }
}
